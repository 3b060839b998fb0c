// Stand-in for Cinemachine: a virtual camera holds what it looks at and its lens; nothing is
// drawn. ICinemachineCamera is src's own (src/Cinemachine) and is not declared here.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public struct CameraState { }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform m_LookAt;
        public LensSettings m_Lens;
    }
}

namespace Cinemachine.Utility
{
    internal static class UnityVectorExtensions { }
}

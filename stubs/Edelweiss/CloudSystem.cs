// Stand-in for Edelweiss CloudSystem: a cloud is a component holding its particles (positions in
// the cloud's own space, and sizes); nothing is drawn.
using UnityEngine;

namespace Edelweiss.CloudSystem
{
    [System.Serializable]
    public struct CloudParticle
    {
        public Vector3 position;
        public Vector2 size;
    }

    public class CS_Cloud : MonoBehaviour
    {
        public CloudParticle[] particles = new CloudParticle[0];
        public Transform Sun;

        public int ParticleCount => particles.Length;
        public CloudParticle ParticleAt(int index) => particles[index];
        public void SetParticleAt(int index, CloudParticle particle) => particles[index] = particle;
    }
}

/*
 * Contract for a virtual camera: a name, a priority, optional LookAt and Follow targets, a
 * CameraState refreshed by UpdateCameraState from world up and delta time, and links to its parent
 * and live child.
 */
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        string Name { get; }

        int Priority { get; set; }

        Transform LookAt { get; set; }

        Transform Follow { get; set; }

        CameraState State { get; }

        GameObject VirtualCameraGameObject { get; }

        ICinemachineCamera LiveChildOrSelf { get; }

        ICinemachineCamera ParentCamera { get; }

        void UpdateCameraState(Vector3 worldUp, float deltaTime);

        void OnTransitionFromCamera(ICinemachineCamera fromCam);
    }
}

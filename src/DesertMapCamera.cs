/*
 * Scrolls a camera rig (camTarget) along the x axis of the desert map, keeping it between rails
 * worked out from the plate count. In LateUpdate the rig first follows the player when the player
 * nears a screen edge. It then either edge-scrolls with the mouse or eases toward a target built
 * up by InputManager drag events, and each move also nudges a sun effect's rotation.
 * CalculateMinMax sets the rails and screen width, and nothing moves until Activate has found the
 * player and set started. It also switches between the desert and event virtual cameras and aims
 * the event camera.
 */
using UnityEngine;
using Cinemachine;

public class DesertMapCamera : MonoBehaviour
{
    /// <summary>
    /// minPos and maxPos are the rails for the rig's x, set by CalculateMinMax; screenWidth is the
    /// visible width in world units.
    /// </summary>
    private float minPos;
    private float maxPos;
    private float screenWidth;
    /// <summary>
    /// isActive follows the enabled state, while started is set only by Activate; LateUpdate does
    /// nothing until both are true.
    /// </summary>
    private bool isActive;
    private bool started;
    private Transform player;
    private Transform cameraTransform;
    private Transform sunEffect;
    public GameObject camTarget;
    public GameObject desertCamera;
    public GameObject eventCamera;

    /// <summary>
    /// targetPos is the x the camera eases toward during a drag; dragingCamera is raised by OnDrag
    /// and dropped by LateUpdate once the camera is within one unit of targetPos.
    /// </summary>
    private float targetPos;
    private bool dragingCamera;

    private void OnEnable ()
    {
        this.isActive = true;
        // Subscribing here and unsubscribing in OnDisable keeps a disabled camera from reacting to
        // the static drag event.
        InputManager.OnDrag += OnDrag;
    }

    private void OnDisable ()
    {
        this.isActive = false;
        InputManager.OnDrag -= OnDrag;
    }

    private void LateUpdate()
    {
        // The player may come within 20 units of either screen edge before the camera follows.
        // Example: screenWidth 200 and camera x 500 give a right threshold of 580; a player at 590
        // yields difference 10 and moves the camera to 510, unless maxPos is lower.
        if (isActive && started && (player.position.x > cameraTransform.position.x + screenWidth / 2 - 20))
        {
            Vector3 temp;
            float difference = player.position.x - (cameraTransform.position.x + screenWidth / 2 - 20);
            temp.x = Mathf.Min(cameraTransform.position.x + difference, maxPos);
            temp.y = cameraTransform.position.y;
            temp.z = cameraTransform.position.z;

            cameraTransform.position = temp;
            this.RotateSun(difference);
        }
        else if (isActive && started && (player.position.x < cameraTransform.position.x - screenWidth / 2 + 20))
        {
            Vector3 temp;
            float difference = player.position.x - (cameraTransform.position.x - screenWidth / 2 + 20);
            temp.x = Mathf.Max(cameraTransform.position.x + difference, minPos);
            temp.y = cameraTransform.position.y;
            temp.z = cameraTransform.position.z;

            cameraTransform.position = temp;
            this.RotateSun(difference);
        }
        // Manual camera movement
        if (isActive && started)
        {
            // The drag target is clamped so the player stays at least 20 units inside the screen,
            // then clamped again to the rails.
            float bordersLeft = player.position.x - screenWidth / 2 + 20;
            float bordersRight = player.position.x + screenWidth / 2 - 20;
            float clampedTarget = Mathf.Clamp(targetPos, bordersLeft, bordersRight);
            clampedTarget = Mathf.Clamp(clampedTarget, minPos, maxPos);
            float direction = clampedTarget - cameraTransform.position.x;
            IGameMasterModel gmm = GetScripts.GetGameMasterModel();

            // Edge scrolling runs only without a drag, in MAP or TUTORIAL, with the pointer in the
            // outer 5% on either side and below the top 15% of the screen; the strict bounds
            // exclude a pointer at or beyond the screen edge.
            if (!dragingCamera && (gmm.GameState == GameMasterModel.GameStates.MAP ||gmm.GameState == GameMasterModel.GameStates.TUTORIAL) && ((Input.mousePosition.x >= Screen.width*0.95 && Input.mousePosition.x < Screen.width) || (Input.mousePosition.x <= Screen.width*0.05 && Input.mousePosition.x > 0)) && Input.mousePosition.y < Screen.height * 0.85 && Input.mousePosition.y > 0)
            {
                float targetX = 0f;
                if (Input.mousePosition.x >= Screen.width*0.95)
                {
                    targetX = cameraTransform.position.x + 1;
                }
                else if (Input.mousePosition.x <= Screen.width*0.05)
                {
                    targetX = cameraTransform.position.x - 1;
                }
                float clampedTargetX = Mathf.Clamp(targetX, bordersLeft, bordersRight);
                clampedTargetX = Mathf.Clamp(clampedTargetX, minPos, maxPos);
                float cameraDirection = clampedTargetX - cameraTransform.position.x;
                Vector3 newPosition = cameraTransform.position;
                // Each frame aims one unit past the camera, and the factor deltaTime*50 covers
                // most of that gap at usual frame rates, about 0.83 at 60 frames per second.
                newPosition.x = Mathf.Lerp(cameraTransform.position.x, clampedTargetX, Time.deltaTime * 50f);
                if (cameraTransform.position != newPosition)
                {
                    // A tutorial step waiting for the camera is notified only when this frame
                    // actually changes the position.
                    if (gmm.GameState == GameMasterModel.GameStates.TUTORIAL)
                    {
                        TutorialController gm = GameObject.Find("Tutorial(Clone)").GetComponent<TutorialController>();
                        if (gm != null && gm.waitingForCameraMove)
                        {
                            gm.AfterCameraMove();
                        }
                    }
                }
                cameraTransform.position = newPosition;
                this.RotateSun(cameraDirection);
            }
            // The squared offset is compared with 1, so a drag eases on until the camera is within
            // one unit of the target and then ends. The else branch also runs when no drag is
            // active.
            if (direction * direction > 1 && dragingCamera)
            {
                Vector3 newPosition = cameraTransform.position;
                newPosition.x = Mathf.Lerp (cameraTransform.position.x, clampedTarget, Time.deltaTime*10);
                cameraTransform.position = newPosition;
                this.RotateSun(direction);
            } else
            {
                dragingCamera = false;
            }
        }
    }

   /// <summary>
   /// Only the sign matters: each call turns the sun by 0.1 degrees about its local y axis, and a
   /// zero direction counts as negative.
   /// </summary>
   private void RotateSun (float direction)
    {
        if (direction > 0)
        {
            sunEffect.Rotate(0, .1f, 0);
        } else
        {
            sunEffect.Rotate(0, -.1f, 0);
        }
    }

    public void OnDrag (object sender, DragEventArgs dragArgs)
    {
        // The first drag event seeds the target from the camera's current x; later events
        // accumulate onto it. The amount is subtracted, so the camera moves opposite to the drag.
        if (!dragingCamera)
        {
            targetPos = cameraTransform.position.x;
            dragingCamera = true;
        }
        targetPos -= dragArgs.Amount; 
    }

    public void Activate ()
    {
        // Needs an object tagged Player and one named SunEffect; CalculateMinMax should run first
        // because the initial x is clamped to minPos and maxPos.
        started = true;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        cameraTransform = camTarget.transform;
        sunEffect = GameObject.Find("SunEffect").transform;
        float cameraPosXTemp = Mathf.Clamp(player.transform.position.x, minPos, maxPos);
        cameraTransform.position = new Vector3(cameraPosXTemp, cameraTransform.position.y,
            cameraTransform.position.z);
    }

    public void CalculateMinMax(int numOfPlates)
    {
        // Set maximum and mimimum position, so that the camera won't exceed the rails
        float screenWidthLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
        float screenWidthRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
        // screenWidth is the world-space distance between the main camera's left and right screen
        // edges at screen depth zero.
        screenWidth = screenWidthRight - screenWidthLeft;

        // Each plate spans 150 units: with 4 plates and screenWidth 200, minPos is 100 - 45 = 55
        // and maxPos is 600 + 45 - 100 = 545.
        minPos = screenWidth / 2 - 45;
        maxPos = numOfPlates * 150f + 45f - screenWidth / 2; // The "+ 45"-part is to make it symmetrical to the beginning
    }

    public void changeCamera (bool ifEvent)
    {
        if (ifEvent)
        {
            desertCamera.SetActive(false);
            eventCamera.SetActive(true);
        }
        else
        {
            eventCamera.SetActive(false);
            desertCamera.SetActive(true);
        }
    }

    public void setEventCameraTarget(Transform myTarget)
    {
        eventCamera.GetComponent<CinemachineVirtualCamera>().m_LookAt = myTarget;
        // The event camera is placed at a fixed offset from the target at height 200 and looks at
        // it through the Cinemachine LookAt field.
        eventCamera.transform.position = new Vector3(myTarget.position.x-274, 200, myTarget.position.z-348);
    }
}

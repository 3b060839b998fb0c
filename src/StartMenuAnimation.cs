/*
 * Replays the attached Animation from its start every waitingTime seconds by scheduling itself
 * again with Invoke.
 */
using UnityEngine;

public class StartMenuAnimation : MonoBehaviour {

    Animation myAnim;
    public float waitingTime;

    public void Start () {
        myAnim = GetComponent<Animation>();

        StartAnim();
    }

    void StartAnim () {
        myAnim.Rewind();
        myAnim.Play();

        Invoke("StartAnim", waitingTime);
    }
}

using UnityEngine;

public class IdleDetector : Interface {

    public float idleThreshold;
    float currentIdleTime;

	void Update ()
    {
        // Idle time grows each frame and starts again while any key or mouse button is held.
        currentIdleTime = Input.anyKey ? 0 : currentIdleTime + Time.deltaTime;
        if (currentIdleTime >= idleThreshold && gameMasterModel.GameState != GameMasterModel.GameStates.MAINMENU)
        {
            SetVoidDelegate(new FadeDelegateVoid[]
            {
                gameMasterModel.StartMainMenu
            });
            
            // A fade back: where the model refuses the menu (on the map, say) the game goes on, and
            // no state change is left waiting that would lock every later switch.
            FadeAndChangeState(true);

            // Reset after the switch so the fade is not started again on every frame.
            currentIdleTime = 0;
        }
    }
}

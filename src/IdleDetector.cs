using UnityEngine;

public class IdleDetector : Interface {

    public float idleThreshold;
    float currentIdleTime;

	void Update ()
    {
        // Idle time is compared but never increased in this class, so the return to the main menu
        // only fires if other code raises currentIdleTime.
        if (currentIdleTime >= idleThreshold && gameMasterModel.GameState != GameMasterModel.GameStates.MAINMENU)
        {
            SetVoidDelegate(new FadeDelegateVoid[]
            {
                gameMasterModel.StartMainMenu
            });
            
            FadeAndChangeState(false);

            // Reset after the switch so the fade is not started again on every frame.
            currentIdleTime = 0;
        }
    }
}

/*
 * Shows the glider flight HUD: each time the glider state is handled, the three sliders are bound
 * to the stats managers and the screen is shown. Any other state hides it and unbinds the sliders.
 * Subscriptions made while enabled show the border warning and, on landing end or glider death,
 * fade out and run StopGliderGame; the land button only raises LandButtonEvent for its listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class GliderUIScreen : Interface {

	public HealthSlider sliderGlider; //The slider display the health of the Glider
	public HealthSlider sliderAmelia; //the slider displaying the health of Amelia
    public WaterSlider sliderWater;
    public GameObject borderWarning; //warning shown when the glider is near the border
    
    public static event System.Action LandButtonEvent;
    public override void OnEnable() {
        base.OnEnable();
        PlayerMovement.BorderZoneEvent += BorderZone;
        PlayerMovement.EndLandingEvent += HideAfterLand;
        GameMasterModel.OnGliderDied +=HideAfterLand;
    }

    public void OnDisable() {
        PlayerMovement.BorderZoneEvent -= BorderZone;
        PlayerMovement.EndLandingEvent -= HideAfterLand;
        GameMasterModel.OnGliderDied -= HideAfterLand;

    }

    public override void HandleGameStateGlider() {
        sliderGlider.SetupListener(gameMasterModel.StatsManager.HealthGlider);
        sliderAmelia.SetupListener(gameMasterModel.StatsManager.HealthAmelia);
        sliderWater.SetupListener(gameMasterModel.StatsManager.WaterManager);

        Show();
    }

    public override void HandleGameStateAll(GameMasterModel.GameStates newState) {
        if (newState != GameMasterModel.GameStates.GLIDER) {
            Hide();

        }
    }

    /// <summary>
    /// Calls only the base Hide, so the sliders keep their listeners and the border warning keeps
    /// its state during the pause.
    /// </summary>
    public void Pause() {
        base.Hide();
        gameMasterModel.StartPause();
    }

    public void ButtonHide() {
        // When nothing subscribes, pressing the button does nothing.
        if(LandButtonEvent != null) {
            LandButtonEvent.Invoke();
		}
	}

    private void HideAfterLand() {
        SetVoidDelegate(gameMasterModel.StopGliderGame);
        FadeAndChangeState(false);
    }

    public override void Hide() {
        base.Hide();
        borderWarning.SetActive(false);
        sliderGlider.TeardownListener();
        sliderAmelia.TeardownListener();
        sliderWater.TeardownListener();
    }

    public void BorderZone(object sender,BoolEventArgs boolEventArgs) {
        // The warning is visible when the event reports false and hidden when it reports true.
        borderWarning.SetActive(!boolEventArgs.myBool);
    }
}

/*
 * Sizes and fills a slider from a WaterManagerModel's water amounts and labels it in liters.
 * SetupListener must run before CalculateWater, because it stores the model, subscribes to its
 * change event and draws once. TeardownListener unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;


public class WaterSlider : MonoBehaviour {

	private Slider slider;
	private RectTransform rectTransform;
	
	private WaterManagerModel _waterManager;
    public Text myText;

	public void Awake() {
		slider = GetComponent<Slider>();
		rectTransform = GetComponent<RectTransform>();
	}
	
	public void SetupListener(WaterManagerModel manager) {
		_waterManager = manager;
		_waterManager.OnWaterChanged += CalculateWater;
		CalculateWater();
	}

	public void TeardownListener() {
		if (_waterManager != null) {
			_waterManager.OnWaterChanged -= CalculateWater;
		}
	}
	
	public void CalculateWater() {
		// The bar widens with capacity, so MaxWater 100 gives a width of 318.
		float width = (_waterManager.MaxWater * 2) + 118;
		rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
		slider.value = (1f/_waterManager.MaxWater) * _waterManager.CurrentWater;

		float liters = Mathf.RoundToInt(_waterManager.CurrentWater)/10f;
		myText.text = liters.ToString()+ LocalizationManager.GetText("S_LITERS").ToUpper();
	}

	
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class displays a health bar;
/// </summary>

public class HealthSlider : MonoBehaviour {

	public Text percentText; // the UI Element that has text with the health value

	private Slider slider; // Slider that displays the health value
    private RectTransform rectTransform; 

    private HealthManagerModel _healthManager;
	
	public void Awake() {
        slider = GetComponent<Slider>();
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Recalculates at once so the bar is correct before the first health change.
    /// </summary>
    public void SetupListener(HealthManagerModel manager) {
        _healthManager = manager;
        _healthManager.OnHealthChanged += CalculateHealth;
        CalculateHealth();
	}

    public void TeardownListener() {
        if(_healthManager != null) {
            _healthManager.OnHealthChanged -= CalculateHealth;

        }
    }

    public void CalculateHealth() {
        // The bar is 15 wide per point of max health plus 118, for example a max health of 4 gives
        // 178.
        float newWidth = _healthManager.MaxHealth * 15 + 118; //backgorund width
        rectTransform.sizeDelta = new Vector2(newWidth, rectTransform.sizeDelta.y); //different size depending on maxHealth
        // Uses a 0 to 1 fraction, for example 3 of 4 health gives 0.75. A max health of 0 would
        // divide by zero.
        slider.value = (1f / _healthManager.MaxHealth) * (_healthManager.CurrentHealth); // setting the slider 
        if (percentText != null)
		{
			percentText.text = Mathf.RoundToInt(_healthManager.CurrentHealth).ToString();
		}
	}
}

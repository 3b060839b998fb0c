/*
 * Formats values as UI text.
 */
using UnityEngine;

public static class UIUnitConverter
{
    public static string Liter(float input)
    {
        // 123.4 rounds to 123 and shows as 12.3 plus the localized liters text.
        float rounded = Mathf.RoundToInt(input);
        return (rounded / 10f).ToString()+LocalizationManager.GetText("S_LITERS");
    }

	public static string Percent(float max, float current) {
		// A max of 40 and a current of 10 show as 25%.
		float rounded = Mathf.RoundToInt((100f / max) * current);
		return rounded.ToString()+"%";
	}
}

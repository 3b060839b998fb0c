/*
 * Slider for the quality level: Start sets its range to 0 through the last quality name index;
 * changeQuality applies the value cut down to an int.
 */
using UnityEngine;
using UnityEngine.UI;


public class QualitySettingsUI : MonoBehaviour
{
    public Slider qualitySlider;

    // Use this for initialization
    void Start()
    {
        qualitySlider.maxValue = QualitySettings.names.Length - 1;
        qualitySlider.value = QualitySettings.GetQualityLevel();
    }

    public void changeQuality()
    {
        QualitySettings.SetQualityLevel((int)qualitySlider.value);
    }
}

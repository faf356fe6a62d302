/*
 * Drives a slider: SetMaxDmg sets the range and fills it, and SetDmg moves the value and colours
 * the fill from the gradient at the filled fraction.
 */
using UnityEngine.UI;
using UnityEngine;

public class Dmg_Bar : MonoBehaviour
{
    public Slider slider;
    public Gradient gradient;
    public Image fill;

    public void SetMaxDmg(float health)
    {
        slider.maxValue = health;
        slider.value = health;

        fill.color = gradient.Evaluate(1f);
    }

    public void SetDmg(float health)
    {
        slider.value = health;

        fill.color = gradient.Evaluate(slider.normalizedValue);
    }
}

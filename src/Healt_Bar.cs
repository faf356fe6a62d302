/*
 * Drives a health slider: SetMaxHealth sets the range and fills it, and SetLife moves the value
 * and recolours the fill.
 */
using UnityEngine;
using UnityEngine.UI;
public class Healt_Bar : MonoBehaviour
{
    public Slider slider;
    public Gradient gradient;
    public Image fill;

    public void SetMaxHealth(float health)
    {
        slider.maxValue = health;
        slider.value = health;
        
        fill.color = gradient.Evaluate(1f);
    }

    public void SetLife(float health)
    {
        slider.value = health;

        // normalizedValue maps the value into 0..1, so 25 of 100 samples the gradient at 0.25.
        fill.color = gradient.Evaluate(slider.normalizedValue);
    }
}

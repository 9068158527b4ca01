/*
 * Drives a UI Slider as a boss health bar. SetMaxHealth sets the range and fills it, and SetHealth
 * then moves the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHealthBar : MonoBehaviour
{
    public Slider slider;
    public void SetMaxHealth(int health)
    {
        slider.maxValue = health;
        slider.value = health;
    }
    public void SetHealth(int health)
    {
        slider.value = health;
    }
}

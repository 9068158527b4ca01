/*
 * Keeps background and sound-effect volume slider values in PlayerPrefs and pushes slider values
 * into two exposed AudioMixer parameters. Start seeds the sliders and the prefs with -5 on first
 * run and otherwise restores the saved values. The public methods take no arguments and read the
 * sliders directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class JALTAVEL_SoundSettings : MonoBehaviour
{
    static readonly string
        FirstPlay = "FirstPlay",
        BackgroundPref = "BackgroundPref",
        SoundEffectsPref = "SoundEffectsPref";

    /// <summary>
    /// Zero means FirstPlay was never written, since PlayerPrefs.GetInt returns 0 for a missing
    /// key.
    /// </summary>
    private int firstPlayInt;
    public Slider backgroundSlider, soundEffectsSlider;
    private float backgroundFloat, soundEffectsFloat;
    public AudioMixer audioMixer;
    public AudioSource SFXSlider;


    // Start is called before the first frame update
    void Start()
    {
        // for setting the sliders 
        firstPlayInt = PlayerPrefs.GetInt(FirstPlay);

        // logic statement for background sounds
        if (firstPlayInt == 0)
        {
            backgroundFloat = -5f;
            soundEffectsFloat = -5f;
            backgroundSlider.value = backgroundFloat;
            soundEffectsSlider.value = soundEffectsFloat;
            PlayerPrefs.SetFloat(BackgroundPref, backgroundFloat);
            PlayerPrefs.SetFloat(SoundEffectsPref, soundEffectsFloat);
            // Any nonzero marker would do; -1 sends later runs to the restore branch.
            PlayerPrefs.SetInt(FirstPlay, -1);
        }
        else
        {
            backgroundFloat = PlayerPrefs.GetFloat(BackgroundPref);
            backgroundSlider.value = backgroundFloat;
            soundEffectsFloat = PlayerPrefs.GetFloat(SoundEffectsPref);
            soundEffectsSlider.value = soundEffectsFloat;
        }
    }

    public void SaveSoundSettings()
    {
        // Writes only the background value; sound effects are stored through SaveSFXSettings.
        PlayerPrefs.SetFloat(BackgroundPref, backgroundSlider.value);
    }

    public void SaveSFXSettings()
    {
        PlayerPrefs.SetFloat(SoundEffectsPref, soundEffectsSlider.value);
    }

    public void SetVolume()
    {
        // Reads the live slider value, not backgroundFloat, which is only set in Start.
        audioMixer.SetFloat("volume", backgroundSlider.value);
    }

    public void SetVolSFX()
    {
        audioMixer.SetFloat("SFXvolume", soundEffectsSlider.value);
    }

    public void PlaySound()
    {
        SFXSlider.Play();
    }

    /// <summary>
    /// Fires both on gaining and on losing focus; only losing focus saves, and only the background
    /// volume.
    /// </summary>
    private void OnApplicationFocus(bool inFocus)
    {
        //This method is getting called twice - on focus and when leaving focus
        if (!inFocus)
        {
            //...then save to disk when we leave 
            SaveSoundSettings();
        }
    }
}

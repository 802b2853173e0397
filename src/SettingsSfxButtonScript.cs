/*
 * Handles the SFX on/off setting. The stored choice, or on for a first app open, sets the volume
 * of the Director's second AudioSource and the microwave's audio, updates the label, saves the
 * choice and logs it.
 */
using UnityEngine;

public class SettingsSfxButtonScript : SettingsPanelColumScript
{
    public SettingsPanelAnimatedSpriteScript settingsPanelAnimatedSpriteScript;
    public UILabel sfxLabel;
    public AudioClip onClickSound;
    public bool sfxEnabled;

    public void Init()
    {
        sfxEnabled = EncryptedPlayerPrefs.GetInt("SFX", 0) > 0;
        // NotFirstAppOpen is read from plain PlayerPrefs, unlike the encrypted SFX key.
        if (PlayerPrefs.GetInt("NotFirstAppOpen", 0) < 1)
        {
            sfxEnabled = true;
        }
        SetEnabled(sfxEnabled);
    }

    public override void BeingShown()
    {
        settingsPanelAnimatedSpriteScript.loopAnimation = sfxEnabled;
    }

    public void SetEnabled(bool enable)
    {
        if (enable)
        {
            sfxLabel.text = "SFX ON";
            DirectorScript.instance.GetComponents<AudioSource>()[1].volume = 1f;
            DirectorScript.instance.microwaveScript.audio.volume = 1f;
            sfxEnabled = true;
            EncryptedPlayerPrefs.SetInt("SFX", 1);
            FlurryAndroid.logEvent("SFXTurnedOn", false);
        }
        else
        {
            sfxLabel.text = "SFX OFF";
            DirectorScript.instance.GetComponents<AudioSource>()[1].volume = 0f;
            DirectorScript.instance.microwaveScript.audio.volume = 0f;
            sfxEnabled = false;
            EncryptedPlayerPrefs.SetInt("SFX", 0);
            FlurryAndroid.logEvent("SFXTurnedOff", false);
        }
    }
    private void OnClick()
    {
        settingsPanelAnimatedSpriteScript.ToggleAnimation();
        // The toggled animation state decides the new setting. The click sound plays only when
        // turning on, after the volume has been restored to 1.
        if (settingsPanelAnimatedSpriteScript.loopAnimation) {
            SetEnabled (true);
            DirectorScript.instance.microwaveScript.audio.PlayOneShot (onClickSound);
        } else {
            SetEnabled (false);
        }
    }
}

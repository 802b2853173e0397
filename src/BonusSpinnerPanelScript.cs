/*
 * Runs a slot-style bonus wheel over NGUI sprites, of which only the active one is visible.
 * ActivateSpinner starts it, charging coins through the coin panel unless the spinner tutorial is
 * showing. A start sound plays, and RealBonusSpinnerStart begins the roll 0.7 seconds later. While
 * the roll runs, Update lets RunComboSpinner step from sprite to sprite, with each wait longer
 * than the last until it passes a cutoff. At that point the landed sprite scales up and an award
 * time is set on the pause panel's clock. When that time passes, Update grants the matching bonus
 * and ResetSpinner returns the wheel to idle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BonusSpinnerPanelScript : MonoBehaviour
{
    public DirectorScript director;
    public Vector2 cornerOffset;
    public GameObject tenSecFlyingPrefab;
    public UISprite[] spinnerSprites;
    public float SpriteSwitchTime;
    private float spriteSwitchTime;
    public float SpriteSwitchTimeCutoff;
    public float SpriteSwitchTimeIncreaseAmt;
    public int activeSprite;
    public float SpriteFadeTime;
    private float spriteFadeTime;
    public float AwardBonusTime;
    private float awardBonusTime;
    private float moveOutInXSeconds;
    public AudioClip startSound;
    public AudioClip endSound;
    private bool bonusRollStarted;
    private bool startingSpinner;
    public GameObject alphaBg;
    private float gameOverZoomStartTime;
    private Vector3 gameOverZoomStartPosition;
    public float gameOverZoomDuration;
    public float gameOverZoomScale;
    public Vector3 gameOverZoomOffset;
    private Vector3 origScale;
    public SettingsSfxButtonScript settingsSfxButtonScript;

    /// <summary>
    /// AwardBonus passes these values to the obtained-powerups script along with the sprite name.
    /// </summary>
    public enum Powerups
    {
        FRENZY,
        PLUS_100,
        LASER,
        X2,
        FINGER,
        MAGNET,
        SLOWMOTION,
        BOMB,
        TEN_SEC
    }


    private void Start()
    {
        Reset();
    }

    private void KickOffSpinner()
    {
        if (settingsSfxButtonScript.sfxEnabled)
        {
            director.sfxAudio.PlayOneShot(startSound);
        }
        startingSpinner = true;
        Invoke("RealBonusSpinnerStart", 0.7f);
    }

    public void RealBonusSpinnerStart()
    {
        startingSpinner = false;
        // The roll begins only if none is running and the kernel launcher has started; otherwise
        // this call just clears startingSpinner.
        if (!bonusRollStarted && director.kernelLauncherScript.started)
        {
            bonusRollStarted = true;
            ++director.scorePanelScript.numTimesBonusWheelSpun;
            if (settingsSfxButtonScript.sfxEnabled)
            {
                audio.Play();
            }
        }
    }

    public void MoveIntoPosition(bool moveIntoPos)
    {
    }

    private Vector2 GetOnScreenPosition(Vector2 bottomRightScreenCorner)
    {
        return bottomRightScreenCorner + cornerOffset;
    }

    public bool ActivateSpinner()
    {
        bool inSpinnerTutorial = director.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.ShowSpinnerTutorialText;
        // The spinner tutorial skips every other check, including the coin charge. Coins are taken
        // last, so they are charged only when no roll is running or starting and the tutorial is
        // finished.
        if (inSpinnerTutorial || !bonusRollStarted && !startingSpinner && (director.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.TutorialFinished && director.bonusCoinPanelScript.CheckAndRemoveCoinsForSpin()))
        {
            KickOffSpinner();
            return true;
        }
        return false;
    }

    public bool BonusRollStarted()
    {
        if (!bonusRollStarted)
        {
            // Also returns true between the final sprite landing and the award, while
            // awardBonusTime holds a real time.
            return awardBonusTime < float.MaxValue;
        }
        return true;
    }

    public void GameOverZoom()
    {
        // Starts a roll directly, with no coin or tutorial check, and restores the initial step
        // wait.
        bonusRollStarted = true;
        spriteSwitchTime = SpriteSwitchTime;
        animation.Play("GameOverScaleUp");
        alphaBg.gameObject.SetActive(true);
    }

    public void Reset()
    {
        MoveIntoPosition(false);
        ResetSpinner();
    }

    private void ResetSpinner()
    {
        // Also cancels a pending RealBonusSpinnerStart.
        CancelInvoke();
        if (alphaBg.transform.localScale.x < 2f && alphaBg.activeSelf)
        {
            animation.Play("GameOverScaleDown");
        }
        HideAllSpinnerSprites();
        startingSpinner = false;
        bonusRollStarted = false;
        awardBonusTime = float.MaxValue;
        gameOverZoomStartTime = float.MaxValue;
        // Random.Range with int arguments excludes the upper bound, so the roll starts on any
        // index from 0 to Length − 1.
        activeSprite = UnityEngine.Random.Range(0, spinnerSprites.Length);
        spriteSwitchTime = SpriteSwitchTime;
        audio.Stop();
    }

    public void HideAllSpinnerSprites()
    {
        foreach (UISprite sprite in spinnerSprites)
        {
            sprite.alpha = 0f;
        }
    }

    private void Update()
    {
        // Hides the background once the scale-up has finished, that is, when it is at least 2 wide
        // and no animation is playing.
        if (alphaBg.gameObject.activeSelf && alphaBg.transform.localScale.x >= 2f && !animation.isPlaying)
        {
            alphaBg.gameObject.SetActive(false);
        }
        // KickOffFinalItemScaleUp arms this countdown and RunComboSpinner disarms it; after firing
        // once it is set to MaxValue so it does not fire again.
        moveOutInXSeconds -= director.pausePanelScript.GetDeltaTime();
        if (moveOutInXSeconds < 0)
        {
            MoveIntoPosition(false);
            moveOutInXSeconds = float.MaxValue;
        }
        // While gameOverZoomStartTime is float.MaxValue, zoomProgress is hugely negative and the
        // zoom is skipped.
        float zoomProgress = (director.pausePanelScript.GetTime() - gameOverZoomStartTime) / gameOverZoomDuration;
        if (zoomProgress > 0.0f)
        {
            // SmoothStep eases the clamped progress; halfway through the zoom, both the scale
            // factor and the offset fraction are 0.5.
            zoomProgress = Mathf.SmoothStep(0, 1, Mathf.Clamp01(zoomProgress));
            transform.localScale = origScale * (zoomProgress * gameOverZoomScale);
            transform.localPosition = gameOverZoomStartPosition + gameOverZoomOffset * zoomProgress;
        }
        if (director.pausePanelScript.GetTime() > awardBonusTime)
        {
            // Reads started before it is forced to true below. With the launcher stopped, only the
            // frenzy and 10-second results are granted, yet the spin still ends and the launcher
            // is marked started.
            if (director.kernelLauncherScript.started || !director.kernelLauncherScript.started
                && (spinnerSprites[activeSprite].spriteName.CompareTo("game_powerup_frenzy") == 0 || spinnerSprites[activeSprite].spriteName.CompareTo("game_powerup_10sec") == 0))
            {
                AwardBonus();
            }

            director.kernelLauncherScript.started = true;

            gameOverZoomStartTime = float.MaxValue;
            awardBonusTime = float.MaxValue;
            ResetSpinner();
        }
        // Runs after the award block, so a reset in the same frame ends the roll before it steps
        // again.
        if (bonusRollStarted)
        {
            RunComboSpinner();
        }
    }

    public void KickOffFinalItemScaleUp(int index)
    {
        UISprite sprite = spinnerSprites[index];
        sprite.animation.Play();
        Instantiate(director.MedalFXParticles, transform.position, Quaternion.identity);
        awardBonusTime = director.pausePanelScript.GetTime() + AwardBonusTime;
        moveOutInXSeconds = AwardBonusTime;
    }

    /// <summary>
    /// Runs every frame of a roll, and each wait is measured from when a sprite first becomes
    /// visible. Example with SpriteSwitchTime 0.1, SpriteSwitchTimeIncreaseAmt 0.1 and
    /// SpriteSwitchTimeCutoff 0.35: the sprite changes after 0.1, 0.2, 0.3 and 0.4 seconds. Only
    /// the last wait, 0.4, exceeds the cutoff, so the fourth change is final, and a roll starting
    /// on index 2 of 9 lands on index 6.
    /// </summary>
    private void RunComboSpinner()
    {
        moveOutInXSeconds = float.MaxValue;
        for (int index = 0; index < spinnerSprites.Length; ++index)
        {
            UISprite sprite = spinnerSprites[index];
            if (activeSprite == index)
            {
                // The active sprite is shown on its first visit, which also restarts its wait
                // timer.
                if (sprite.alpha < 0.99f)
                {
                    sprite.alpha = 1f;
                    spriteFadeTime = 0.0f;
                }
                spriteFadeTime += director.pausePanelScript.GetDeltaTime();
                if (spriteFadeTime > spriteSwitchTime)
                {
                    ++activeSprite;
                    if (activeSprite > spinnerSprites.Length - 1)
                    {
                        activeSprite = 0;
                    }
                    if (spriteSwitchTime > SpriteSwitchTimeCutoff)
                    {
                        spriteSwitchTime = float.MaxValue;
                        KickOffFinalItemScaleUp(activeSprite);
                        bonusRollStarted = false;
                        // Restarting the loop applies the new activeSprite in this same frame,
                        // hiding the previous sprite and showing the final one. This is needed
                        // because bonusRollStarted is now false and this method will not run
                        // again.
                        index = -1;
                        audio.Stop();
                        if (settingsSfxButtonScript.sfxEnabled)
                        {
                            director.sfxAudio.PlayOneShot(endSound);
                        }
                    }
                    // After the final step this adds to MaxValue, so the wait stays effectively
                    // endless until ResetSpinner restores it.
                    spriteSwitchTime += SpriteSwitchTimeIncreaseAmt;
                }
            }
            else
            {
                sprite.alpha = 0f;
            }
        }
    }

    private void SpawnBonusPopcornScore(int points)
    {
        Camera nguiCamera = director.nguiCamera.camera;
        Vector3 position = transform.position;
        position.z = 1f;
        // Maps the panel's position to the screen with the NGUI camera and back to the world with
        // the popcorn camera, so the flying score starts where the panel appears.
        Vector3 worldPoint = director.popcornCamera.ScreenToWorldPoint(nguiCamera.WorldToScreenPoint(position));
        PoppedCornScript flyingPopcorn = ((GameObject) Instantiate(director.FlyingPopcornPrefab, worldPoint, transform.localRotation)).GetComponent<PoppedCornScript>();
        flyingPopcorn.SetFlyingPoints(points, false);
        flyingPopcorn.FlyToScoreSpeed = 5f;
    }

    private void SpawnBonusTimeIndicator()
    {
        Camera nguiCamera = director.nguiCamera.camera;
        Vector3 position = transform.position;
        position.z = 1f;
        Vector3 worldPoint = director.popcornCamera.ScreenToWorldPoint(nguiCamera.WorldToScreenPoint(position));
        Vector3 target = director.popcornCamera.ScreenToWorldPoint(director.mainCameraScript.camera.WorldToScreenPoint(director.kernelLauncherScript.microwaveTimerText.transform.position));
        target.z = worldPoint.z;
        TenSecFlyingIndicatorScript indicator = ((GameObject) Instantiate(tenSecFlyingPrefab, worldPoint, tenSecFlyingPrefab.transform.localRotation)).GetComponent<TenSecFlyingIndicatorScript>();
        indicator.FlyToLocation(target);
    }

    private void AwardBonus()
    {
        Dictionary<string, string> spinnerInfo = new Dictionary<string, string>();
        spinnerInfo.Add("SpinnerBonus", spinnerSprites[activeSprite].spriteName);
        FlurryAndroid.logEvent("SpinnerUsed", spinnerInfo, false);
        // Dispatches on the active sprite's name. Frenzy starts at once instead of being stored,
        // +100 also spawns a 100-point flying score, and 10sec also launches the flying indicator.
        // A name that matches no case grants nothing beyond the logged event.
        switch (spinnerSprites[activeSprite].spriteName)
        {
            case "game_powerup_frenzy":
                director.kernelLauncherScript.StartFrenzyMode(true);
                break;
            case "game_powerup_+100":
                SpawnBonusPopcornScore(100);
                director.obtainedPowerupsScript.AddPowerup("game_powerup_+100", Powerups.PLUS_100);
                break;
            case "game_powerup_laser":
                director.obtainedPowerupsScript.AddPowerup("game_powerup_laser", Powerups.LASER);
                break;
            case "game_powerup_x2":
                director.obtainedPowerupsScript.AddPowerup("game_powerup_x2", Powerups.X2);
                break;
            case "game_powerup_finger":
                director.obtainedPowerupsScript.AddPowerup("game_powerup_finger", Powerups.FINGER);
                break;
            case "game_powerup_magnet":
                director.obtainedPowerupsScript.AddPowerup("game_powerup_magnet", Powerups.MAGNET);
                break;
            case "game_powerup_slowmotion":
                director.obtainedPowerupsScript.AddPowerup("game_powerup_slowmotion", Powerups.SLOWMOTION);
                break;
            case "game_powerup_bomb":
                director.obtainedPowerupsScript.AddPowerup("game_powerup_bomb", Powerups.BOMB);
                break;
            case "game_powerup_10sec":
                SpawnBonusTimeIndicator();
                director.obtainedPowerupsScript.AddPowerup("game_powerup_10sec", Powerups.TEN_SEC);
                break;
        }
    }
}

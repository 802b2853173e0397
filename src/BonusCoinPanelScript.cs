/*
 * Keeps the player's coin count, stored under NumCoins through EncryptedPlayerPrefs, and shows it
 * on an NGUI label with a coin sprite placed just left of the text. Adding or spending coins
 * writes the count back and saves PlayerPrefs. It then updates the Director's spinner button,
 * which is enabled only while the count covers a bonus spin. The panel springs between two targets
 * measured from the bottom-right corner of the effective NGUI screen. AddCoin also spawns a pooled
 * particle at the coin sprite's spot and reports progress toward three coin achievements.
 */
using UnityEngine;

public class BonusCoinPanelScript : MonoBehaviour
{
    public Vector2 cornerOffset;
    public int NumCoinsRequiredForBonusSpinner;
    public UILabel label;
    public UISprite coinSprite;
    private int numCoins;
    public SpringPosition sp;
    private float moveOutInXSeconds;
    public float StayOnScreenSecsAfterAdded;
    private DirectorScript directorScript;
    private Vector3 origScale;

    private void Awake()
    {
        directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
        origScale = transform.localScale;
        Reset();
    }

    public static void PositionCoinSprite(UILabel lbl, UISprite cSpr)
    {
        Vector3 position = lbl.transform.position;
        // Moves the sprite left by the label's full width in world units: extents give half the
        // local width, so for example 30 × 2 × 0.002 lossy scale = 0.12.
        position.x -= NGUIMath.CalculateRelativeWidgetBounds(lbl.transform).extents.x*lbl.transform.lossyScale.x*2f;
        cSpr.transform.position = position;
    }

    public void Reset()
    {
        numCoins = EncryptedPlayerPrefs.GetInt("NumCoins", 0);
        label.text = string.Empty + numCoins;
        PositionCoinSprite(label, coinSprite);
        MoveIntoPosition(true);
        if (SufficentCoinsForBonusSpin())
        {
            directorScript.activateSpinnerButtonScript.EnableButton(true);
        }
        else
        {
            directorScript.activateSpinnerButtonScript.EnableButton(false);
        }
        // The enabled state is set first and the object is then left inactive, so the state is
        // already correct when the button is shown again.
        directorScript.activateSpinnerButtonScript.gameObject.SetActive(false);
    }

    public void MoveIntoPosition(bool moveIntoPos)
    {
        Vector2 effectiveNgUiScreenSize = directorScript.GetEffectiveNGUIScreenSize();
        // Coordinates are centered, so the corner is half the screen size from the origin, with y
        // negated below; a 1024×768 screen gives (512, −384).
        Vector2 bottomRightScreenCorner = new Vector2(effectiveNgUiScreenSize.x / 2f, effectiveNgUiScreenSize.y / 2f);
        Vector2 flippedCornerOffset = cornerOffset;
        flippedCornerOffset.y *= -1f;
        bottomRightScreenCorner.y *= -1f;
        if (moveIntoPos)
        {
            sp.target = GetOnScreenPosition(bottomRightScreenCorner);
            transform.localScale = origScale;
        }
        else
        {
            // Subtracting up × (−offset.y × 3) raises the target by three times cornerOffset.y.
            // With offset (−80, 50) on that screen, the target is (432, −434) when in position and
            // (432, −284) when out. The scale is not restored on this branch.
            sp.target = GetOnScreenPosition(bottomRightScreenCorner) - Vector2.up*flippedCornerOffset.y*3f;
        }
        sp.enabled = true;
    }

    private Vector2 GetOnScreenPosition(Vector2 bottomRightScreenCorner)
    {
        Vector2 flippedCornerOffset = cornerOffset;
        flippedCornerOffset.y *= -1f;
        return bottomRightScreenCorner + flippedCornerOffset;
    }

    public Vector3 GetCoinSpriteOnScreenPosition()
    {
        return GetCoinSpritePosition();
    }

    /// <summary>
    /// Gives the coin sprite's spot when the panel rests at its on-screen target, not where the
    /// panel is now. It scales the sprite's local offset by the panel's scale, adds the on-screen
    /// panel position, takes z from the spring target, and then scales by UIRoot2D to get world
    /// units.
    /// </summary>
    private Vector3 GetCoinSpritePosition()
    {
        Vector2 effectiveNgUiScreenSize = directorScript.GetEffectiveNGUIScreenSize();
        Vector2 bottomRightScreenCorner = new Vector2(effectiveNgUiScreenSize.x/2f, -effectiveNgUiScreenSize.y/2f);
        Vector2 spriteOffset = new Vector2(coinSprite.transform.localPosition.x, coinSprite.transform.localPosition.y);
        spriteOffset.Scale(transform.localScale);
        Vector2 panelPosition = spriteOffset + GetOnScreenPosition(bottomRightScreenCorner);
        Vector3 coinSpritePosition = new Vector3(panelPosition.x, panelPosition.y, sp.target.z);
        coinSpritePosition.Scale(directorScript.UIRoot2D.gameObject.transform.localScale);
        return coinSpritePosition;
    }

    public int NumCoinsRequiredForBonusSpin()
    {
        int numCoinsRequiredForBonusSpinner = NumCoinsRequiredForBonusSpinner;
        // Any owned TWO_COIN_SPINNER_COST upgrade makes a spin cost exactly 2 coins, whatever
        // NumCoinsRequiredForBonusSpinner is.
        if (EncryptedPlayerPrefs.GetInt(DirectorScript.UPGRADES.TWO_COIN_SPINNER_COST.ToString(), 0) > 0)
        {
            numCoinsRequiredForBonusSpinner = 2;
        }
        return numCoinsRequiredForBonusSpinner;
    }

    public bool SufficentCoinsForBonusSpin()
    {
        return numCoins >= NumCoinsRequiredForBonusSpin();
    }

    public bool CheckAndRemoveCoinsForSpin()
    {
        if (SufficentCoinsForBonusSpin())
        {
            RemoveCoins(NumCoinsRequiredForBonusSpin());
            label.text = string.Empty + numCoins;
            // RemoveCoins only stores the count, so the label and sprite position are refreshed
            // here.
            PositionCoinSprite(label, coinSprite);
            // This checks the remaining balance, so the button turns off once it no longer covers
            // another spin.
            if (SufficentCoinsForBonusSpin())
            {
                directorScript.activateSpinnerButtonScript.EnableButton(true);
            }
            else
            {
                directorScript.activateSpinnerButtonScript.EnableButton(false);
            }
            return true;
        }
        return false;
    }

    public int GetNumCoins()
    {
        return numCoins;
    }

    public void AddCoin(int numCoinsIn)
    {
        MoveIntoPosition(true);
        numCoins += numCoinsIn;
        EncryptedPlayerPrefs.SetInt("NumCoins", numCoins);
        PlayerPrefs.Save();
        // Adding coins can only enable the button; this path never disables it.
        if (SufficentCoinsForBonusSpin())
        {
            directorScript.activateSpinnerButtonScript.EnableButton(true);
        }
        label.text = string.Empty + numCoins;
        PositionCoinSprite(label, coinSprite);
        // Carries the coin sprite's position from the NGUI camera through viewport space into the
        // popcorn camera, placing the particle one unit in front of that camera.
        Vector3 viewPos = directorScript.nguiCamera.camera.WorldToViewportPoint(GetCoinSpritePosition());
        viewPos.z = 1f;
        Vector3 worldPos = directorScript.popcornCamera.ViewportToWorldPoint(viewPos);
        GameObject particle = directorScript.KernelAddToQueueParticlePool.GetObject();
        particle.transform.position = worldPos;
        particle.GetComponent<ConnectCornParticleScript>().Reset();
        // Counts one per call, whatever numCoinsIn is. Progress is a truncated percentage: a total
        // of 75 reports 50, 25 and 12, and nothing here caps it at 100.
        int totalCoinsCollected = EncryptedPlayerPrefs.GetInt("TotalCoinsCollected", 0) + 1;
        GameCenterManagerScript.instance.ReportAchievement(GameCenterManagerScript.Achievements.KA_CHING_150, (int) (totalCoinsCollected/150f*100f));
        GameCenterManagerScript.instance.ReportAchievement(GameCenterManagerScript.Achievements.KA_CHING_300, (int) (totalCoinsCollected/300f*100f));
        GameCenterManagerScript.instance.ReportAchievement(GameCenterManagerScript.Achievements.KA_CHING_600, (int) (totalCoinsCollected/600f*100f));
        EncryptedPlayerPrefs.SetInt("TotalCoinsCollected", totalCoinsCollected);
    }

    public bool RemoveCoins(int coinsToRemove)
    {
        bool removed = false;
        if (coinsToRemove <= numCoins)
        {
            numCoins -= coinsToRemove;
            removed = true;
        }
        // The count is written and saved even when the removal is refused. Callers update the
        // label themselves.
        EncryptedPlayerPrefs.SetInt("NumCoins", numCoins);
        PlayerPrefs.Save();
        return removed;
    }
}

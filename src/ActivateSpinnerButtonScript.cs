/*
 * Handles a click on the spinner button by asking the bonus spinner panel to start a spin. When
 * the spin starts, it greys out the button for 0.7 seconds, ends the spinner tutorial text if that
 * tutorial was showing, and logs the current coin count. Reactivate then turns the button back on
 * only if the coins still cover another bonus spin.
 */
using UnityEngine;

public class ActivateSpinnerButtonScript : MonoBehaviour {
	
	DirectorScript director;
	SpringPosition springPosition;
	public UISprite imageButtonBg;
	public GameObject glow;
	
	void Awake() {
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}

	void OnClick() {
		bool wasTutorial = (director.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.ShowSpinnerTutorialText);

		if(director.bonusSpinnerPanelScript.ActivateSpinner()) {
			EnableButton(false);
			Invoke("Reactivate", 0.7f);

			if(wasTutorial) {
				director.kernelLauncherScript.EndSpinnerTutorialText();
			}

			System.Collections.Generic.Dictionary<string, string> spinnerInfo = new System.Collections.Generic.Dictionary<string, string>();
			spinnerInfo.Add("NumCoins", ""+director.bonusCoinPanelScript.GetNumCoins());
			FlurryAndroid.logEvent("SpinnerCoinCheck", spinnerInfo);
		}
	}
	
	void Reactivate () {
		// Example: a cost of 10 with 9 coins left keeps the button off, while 10 coins turns it
		// on.
		EnableButton(director.bonusCoinPanelScript.NumCoinsRequiredForBonusSpin () <= director.bonusCoinPanelScript.GetNumCoins());
	}
	
	public void EnableButton (bool enable) {
		if(enable) {
			imageButtonBg.spriteName = "game_powerup_btn_on";
			glow.SetActive(true);
		} else {
			imageButtonBg.spriteName = "game_powerup_btn_off";
			glow.SetActive(false);
		}
	}
}

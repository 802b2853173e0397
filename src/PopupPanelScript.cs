/*
 * Runs a modal two-button popup that freezes game time while it is open. ShowPopup fills in the
 * labels, stores the OK callback and starts the open animation. okClicked or cancelClicked clears
 * the callback and reverses that animation. Update samples the clip by hand every frame, and when
 * the reverse run passes zero it restores the time scale and hides the panel. The background
 * fade's alpha and visibility follow the public fields each frame.
 */
using UnityEngine;

public class PopupPanelScript : MonoBehaviour 
{
	public UILabel titleLabel;
	public UILabel okLabel;
	public UILabel cancelLabel;
	
	public UILabel descriptionLabel;
	
	private System.Action< bool > okAction;
	
	private float animDir = 1;
	/// <summary>
	/// Starting at float.MaxValue keeps Update out of the sampling branch until ShowPopup resets
	/// the time to 0.
	/// </summary>
	private float animationTime = 	float.MaxValue;
	
	
	public UISprite backgroundFade;
	public bool backgroundFadeEnabled;
	public float backgroundFadeAmt;
	
	public void ShowPopup(string titleText, string descriptionText, string okLabelText, string cancelLabelText, System.Action< bool > okActionIn)
	{
		this.gameObject.SetActive(true);	
		// Setting timeScale to zero stops the game behind the popup. Update steps the animation
		// without deltaTime, so the popup still animates.
		Time.timeScale = 0.0f;
		
		titleLabel.text = titleText;
		okLabel.text = okLabelText;
		descriptionLabel.text = descriptionText;
		cancelLabel.text = cancelLabelText;
		
		// The delegate is combined, but both button handlers set it back to null, so it fires at
		// most once.
		okAction += okActionIn;
		
		animationTime = 0;
		animDir = 1;
		FlurryAndroid.logEvent("CoinPopUp" ,true);
	}

	public void okClicked()
	{
		if(okAction != null)
		okAction(true);
		okAction = null;
		animDir = -1;
		// Starting at the clip's end with a negative direction plays the open animation backwards.
		animationTime = animation["PopupPanelAnimation"].length;
		
		
		var dict = new System.Collections.Generic.Dictionary< string , string > ();
		dict.Add ("OKClicked", string.Empty);
		FlurryAndroid.endTimedEvent("CoinPopUp");
								
		
	}
	
	
	public void cancelClicked()
	{
		okAction = null;
		animDir = -1;
		animationTime = animation["PopupPanelAnimation"].length;
		
		
		var dict = new System.Collections.Generic.Dictionary< string , string > ();
		dict.Add ("CancelClicked", string.Empty);
		FlurryAndroid.endTimedEvent("CoinPopUp");
	}
	
	public static void freeCoinsAcceptedCallback( bool unused )
	{
		TapjoyPlugin.ShowOffers();
	}
	// Update is called once per frame
	void Update () 
	{
		string popUpAnimationName = "PopupPanelAnimation";
		
		// The step is fixed per frame rather than per second: at a target of 60 fps each frame
		// advances 3/60 = 0.05 s of the clip.
		animationTime += (1.0f/Application.targetFrameRate) * animDir * 3.0f;
		
			
		// Once the time leaves 0..length in either direction, sampling stops and the branch below
		// settles the final state.
		if(animationTime >= 0 && animationTime <= animation[popUpAnimationName].length)//still playing
		{
			animation[popUpAnimationName].time = animationTime;
			animation[popUpAnimationName].enabled = true;
			animation[popUpAnimationName].weight = 1.0f;
			animation.Sample();
			
		}
		else
		{
			animation[popUpAnimationName].enabled = false;
			// When closing has finished, time is resumed and the panel is shrunk to zero and
			// deactivated.
			if(animDir < 0)
			{		
				Time.timeScale = 1;
				transform.localScale = Vector3.zero;
				this.gameObject.SetActive(false);
			}
			else
			{
				// When opening has finished, the popup is pinned at its full displayed scale.
				this.transform.localScale = Vector3.one * .6570f;
			}
		}
		
		
		backgroundFade.alpha = backgroundFadeAmt;
		
		if(backgroundFadeEnabled)
			backgroundFade.gameObject.SetActive(true);
		else
			backgroundFade.gameObject.SetActive(false);
	}
}

/*
 * Shows a pooled score popup that adds up butter splashes. Each AddButterSplash call raises the
 * count, shows the points and restarts the countdown. UpdateSelf is started by Reset and runs
 * every UpdateRate seconds to count down. Below zero the popup fades and stretches; below minus
 * one it adds its points to the score panel and returns itself to the butter splash pool. Reset
 * has to run on each reuse, because it clears the count and restarts the repeating update.
 */
using UnityEngine;

public class ButterSplashScript : MonoBehaviour 
{
	private DirectorScript directorScript;
	
	public float TimeScale;
	public float startTimeToLive;
	[HideInInspector]
	public float timeToLive;
	
	private int butterSplashesAdded;
	public UILabel label;
	public UISprite frame;
	
	public float FadeOutScaleAmt;
	private Vector3 origScale;
	private Vector3 origPosition;
	public float UpdateRate;
	
	void Awake()
	{
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
		transform.parent = GameObject.Find("Anchor").transform;
		Transform parent = directorScript.UIRoot2D.transform;
		Vector3 newScale = transform.localScale;
		// Scale is multiplied component by component by the UI root's scale after reparenting, and
		// origScale is taken only after that.
		newScale.Scale(parent.localScale);
		transform.localScale = newScale;
		origScale = transform.localScale;
		Reset();
	}
	
	public void Reset()
	{
		butterSplashesAdded = 0;
		timeToLive = 0;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 723);
		origPosition = transform.localPosition;
		transform.localScale = origScale;
		frame.alpha = 1;
		label.alpha = 1;
		// Cancelling first means a second Reset never leaves two repeating updates running.
		CancelInvoke("UpdateSelf");
		InvokeRepeating("UpdateSelf", 0, UpdateRate);
	}
	
	public void AddButterSplash()
	{
		butterSplashesAdded++;
		// On the fourth splash the count doubles from 4 to 8; every later splash adds one and
		// doubles again, so 8 becomes 18.
		if (butterSplashesAdded >= 4)
		{
			butterSplashesAdded *= 2;
			animation.Play("ButterSplash2xPointsScaleUpAnim");
			directorScript.scorePanelScript.x2ButterAchieved = true;
		}
		label.text = "+" + butterSplashesAdded*directorScript.ButterPopcornPoints;
		timeToLive = startTimeToLive*TimeScale;
		directorScript.PlayButterSfx();
	}
	
	void UpdateSelf()
	{
		// Forcing -1 before the subtraction puts timeToLive under -1, so a positive step scores
		// and pools the popup on this same call.
		if (!directorScript.kernelLauncherScript.started)
			timeToLive = -1;
		
		timeToLive -= UpdateRate*TimeScale*Time.timeScale;
		if (timeToLive < 0)
		{
			// Alpha goes from 1 at timeToLive 0 to 0 at -1; for example, -0.25 gives 0.75.
			float alpha = (1+timeToLive);
			frame.alpha = alpha;
			label.alpha = alpha;
			// The eased 0..1 amount is squared, so the popup stretches upward while moving down by
			// the frame's y scale times the same amount.
			float scaleAmt = FadeOutScaleAmt*Mathf.SmoothStep(0, 1, 1-alpha);
			transform.localScale = origScale + new Vector3(0, scaleAmt*scaleAmt, 0);
			transform.localPosition = origPosition + new Vector3(0, -frame.transform.localScale.y*(scaleAmt*scaleAmt), 0);
		}
		
		if (timeToLive < -1)
		{
			CancelInvoke("UpdateSelf");
			directorScript.scorePanelScript.AddPoints(butterSplashesAdded*directorScript.ButterPopcornPoints);
			directorScript.butterSplashPool.ReturnObject(gameObject);
		}
	}
}

/*
 * Shows the running count of shake points while the bag is shaken, then drains that count into the
 * score panel one point per frame and pops out. AddPoints raises the count, spawns a pooled
 * kernel-pop particle at the indicator, and adds to a stored running total that drives achievement
 * progress. TotalPoints registers the bag's BeginShowAchievements and starts the drain one second
 * later; PopOutAnimFinished invokes that callback.
 */
using UnityEngine;

public class ShakePopcornIndicatorScript : MonoBehaviour {
	private int points;
	public float animationScale;
	public float adjustmentScale;
	private Vector3 origScale;
	
	private DirectorScript directorScript;

	private System.Action<string> onRemoveCallback;

	private PopcornShakeBagScript shakeBagScript;
	
    public TextMesh shakePopcornText;
	
	private float startAnimationTime = float.MaxValue;

    // Use this for initialization
    void Start() {
		// Base scale; Update multiplies it by animationScale and adjustmentScale every frame, so
		// animations change scale through those fields, not localScale.
		origScale = Vector3.one * 0.32f;
		transform.localScale = origScale;
		
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	// A shake is a tap, a tap makes popcorn pop, popping popcorn, big bag shaker popcorn getter!
	public void AddPoints(int pointsAdded)
	{
		points += pointsAdded;
		
		shakePopcornText.text = "" + points;
		
		animation.Play("ShakePopcornIndicatorPopAnim");
		
		GameObject kernelPopObject = directorScript.KernelPopParticlePool.GetObject();
		
		CornPopParticlesScript cornPopParticlesScript = kernelPopObject.GetComponent<CornPopParticlesScript>();
		cornPopParticlesScript.Reset(directorScript.KernelPopParticlePool);
		cornPopParticlesScript.distanceToMove = 20;
		
		// Converts the indicator's position to the NGUI camera's viewport, then to the popcorn
		// camera's world at depth 1.5, so the particles appear behind the indicator on screen.
		Vector3 effectVector = directorScript.nguiCamera.WorldToViewportPoint(transform.position);
		effectVector.z = 1.5f;
		kernelPopObject.transform.localPosition = directorScript.popcornCamera.ViewportToWorldPoint(effectVector);
		
        PreformShakeItBabyTracking(pointsAdded);
	}
	
	
	private void PreformShakeItBabyTracking(int numAdditionalShakePoints)
	{
		int oldShakeItPoints = EncryptedPlayerPrefs.GetInt("ShakePointsAccumulated", 0);
		
		int newShakeItPoints = oldShakeItPoints + numAdditionalShakePoints;
		// Progress is a percentage of 1000 points: a total of 250 reports 25, with the cast
		// dropping any fraction.
		GameCenterManagerScript.instance.ReportAchievement(GameCenterManagerScript.Achievements.SHAKEIT_BABY, (int)(newShakeItPoints / 1000f * 100f));

		EncryptedPlayerPrefs.SetInt("ShakePointsAccumulated", newShakeItPoints);
	}
	
	public void TotalPoints(PopcornShakeBagScript popcornShakeBagScript)
	{
		this.shakeBagScript = popcornShakeBagScript;
		onRemoveCallback += popcornShakeBagScript.BeginShowAchievements;
		// Draining starts one unit of pause-panel time later; until then startAnimationTime keeps
		// Update's check false.
		startAnimationTime = directorScript.pausePanelScript.GetTime() + 1;
	}
	
	public void RemoveSelf()
	{
		Destroy(gameObject);
	}

	public void PopOutAnimFinished()
	{
		onRemoveCallback(null);
	}
	
    // Update is called once per frame
    void Update() {
		transform.localScale = origScale * animationScale * adjustmentScale;
		
		// Moves one point per frame into the score panel; the frame that takes the count below
		// zero plays the pop-out clip and sets startAnimationTime to float.MaxValue to stop
		// draining.
		if (directorScript.pausePanelScript.GetTime() - startAnimationTime > 0)
		{
			points -= 1;
			if (points < 0)
			{
				shakePopcornText.text = "0";
				points = 0;
				animation.Play ("ShakePopcornIndicatorScriptPopOutAnim");
				startAnimationTime = float.MaxValue;
			}
			else
			{
				shakePopcornText.text = "" + points;
				directorScript.scorePanelScript.AddPoints(1);
			}
		}
	}
}

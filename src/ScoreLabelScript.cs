using UnityEngine;

// The multiplier label of a popped queue: points, "xN" and any perfect bonus; it rises, fades and
// goes back to the Director's MultiplierScorePointsLabelPool.
public class ScoreLabelScript : MonoBehaviour {
	// A pop of at least this many kernels counts as perfect (KernelLauncherScript).
	public static int minMultiplier = 5;
	
	public UILabel label;
	public float lifeTime = 1.0f;
	public float riseSpeed = 50.0f;
	
	float timeLeft;
	
	public void SetPoints(int points, int multiplier, int bonus)
	{
		label.text = "+" + points;
		if(multiplier > 1)
			label.text += " x" + multiplier;
		if(bonus > 0)
			label.text += "\nPERFECT +" + bonus;
		label.alpha = 1;
		timeLeft = lifeTime;
	}
	
	void Update()
	{
		timeLeft -= Time.deltaTime;
		transform.localPosition += Vector3.up * riseSpeed * Time.deltaTime;
		label.alpha = Mathf.Clamp01(timeLeft / lifeTime);
		if(timeLeft <= 0)
		{
			DirectorScript.instance.MultiplierScorePointsLabelPool.ReturnObject(gameObject);
		}
	}
}

using UnityEngine;

// The multiplier label of a popped queue: points, "xN" and any perfect bonus; it rises, fades and
// goes back to the Director's MultiplierScorePointsLabelPool.
public class ScoreLabelScript : ScorePlusPointsLabelScript {
	// A pop of at least this many kernels counts as perfect (KernelLauncherScript).
	public static int minMultiplier = 5;
	
	public void SetPoints(int points, int multiplier, int bonus)
	{
		SetPoints(points);
		if(multiplier > 1)
			label.text += " x" + multiplier;
		if(bonus > 0)
			label.text += "\nPERFECT +" + bonus;
	}
	
	protected override void Finished()
	{
		DirectorScript.instance.MultiplierScorePointsLabelPool.ReturnObject(gameObject);
	}
}

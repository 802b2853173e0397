/*
 * Shows one awarded achievement on the bag as a spinner with icon, name and points, and gives
 * those points up in steps when asked.
 */
using UnityEngine;

public class SpinnerSpriteScript : MonoBehaviour {
	private bool bonusShown = false;
	
	public TextMesh pointsLabel;
	public TextMesh nameLabel;
	
	public int points;
	
	private Vector4 texOffset;
	
    public DirectorScript director;
	public void Reset()
	{
		bonusShown = false;
		this.gameObject.SetActive(false);
		nameLabel.text = "";
		pointsLabel.text = "";
	}
	
	/// <summary>
	/// Returns the points actually removed: 30 points with a decrease of 40 returns 30 and leaves
	/// 0, and later calls return 0.
	/// </summary>
	public int DecreasePoints(int decreaseAmount)
	{
		int oldPoints = points;
		if (points > 0)
		{
			points -= decreaseAmount;
			if (points < 0)
			{
				points = 0;
			}
		}
		
		if (points > 0)
		{
			pointsLabel.text = "" + points;
		}
		else
		{
			// At zero the label is blanked rather than showing 0.
			pointsLabel.text = "";
		}
		return oldPoints - points;
	}
		
	public void ShowBonus(ScorePanelScript.Achievement achievement)
	{
		if (achievement == null)
			return;

		// Only the first call after Reset sets the texture, points and labels and plays the sound
		// and animation; later calls change nothing of these.
		if (!bonusShown)
		{
			renderer.material.mainTexture = (Texture)Resources.Load("Textures/AchievementIcons/" + achievement.achievementName);
			director.microwaveScript.audio.PlayOneShot(director.gameOverBonusClip);
			points = achievement.points;
			pointsLabel.text = "" + points;
			nameLabel.text = achievement.displayName;
			
			this.gameObject.SetActive(true);
			animation.Play();
		}
		bonusShown = true;
		
		texOffset.y = (int)texOffset.y;
	}
}

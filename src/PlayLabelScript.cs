using UnityEngine;

// The "play" label over the microwave: fades in and out, and keeps the best score.
public class PlayLabelScript : MonoBehaviour {
	public UILabel label;
	public float fadeSpeed = 2.0f;
	
	bool shown = true;
	
	public void MoveIntoPosition(bool moveIntoPos)
	{
		// Activated even when hiding, so Update can fade it out before deactivating.
		gameObject.SetActive(true);
		shown = moveIntoPos;
	}
	
	/// <summary>
	/// Stores the round's final score as the high score when it beats it; true when it did.
	/// </summary>
	public bool RecordHighScore()
	{
		int score = DirectorScript.instance.scorePanelScript.GetCurrentPoints();
		if(score > PlayerPrefs.GetInt("HighScore", 0))
		{
			PlayerPrefs.SetInt("HighScore", score);
			PlayerPrefs.Save();
			return true;
		}
		return false;
	}
	
	void Update()
	{
		label.alpha = Mathf.Clamp01(label.alpha + (shown ? 1.0f : -1.0f) * fadeSpeed * Time.deltaTime);
		if(!shown && label.alpha <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}

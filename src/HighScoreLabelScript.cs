using UnityEngine;

//Small script for controlling the highscore label which is shown at the end of a round when a high score is achieved.
public class HighScoreLabelScript : MonoBehaviour {
	public Vector3 origScale;

	public void Reset () {
		// Hidden until a new high score; scale restored so the show animation starts from the
		// authored size.
		this.gameObject.SetActive(false);
		transform.localScale = origScale;
	}
			
	//Bring highscore label into screen
	public void Show()
	{
		gameObject.SetActive (true);
		animation.Play ();
	}
}

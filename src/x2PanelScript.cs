using UnityEngine;

// The x2 panel beside the score: while it runs ScorePanelScript banks the points; at the end it
// shows the doubled bank for a moment, then hands it to the score and hides.
public class x2PanelScript : MonoBehaviour {
	public UILabel pointsLabel;
	public float endShowTime = 1.5f;
	
	public bool ending;
	
	float timeLeft;
	
	public void Startx2Mode()
	{
		ending = false;
		pointsLabel.text = "x2";
	}
	
	public void Endx2Mode(int points)
	{
		ending = true;
		timeLeft = endShowTime;
		pointsLabel.text = "+" + points;
	}
	
	void Update()
	{
		if(ending)
		{
			timeLeft -= Time.deltaTime;
			if(timeLeft <= 0)
			{
				DirectorScript.instance.scorePanelScript.FinalAddx2Points();
				gameObject.SetActive(false);
			}
		}
	}
}

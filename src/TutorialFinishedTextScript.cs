/*
 * Shows the tutorial-finished text for TimeToStay seconds, counted down by the pause panel's real
 * time delta, then tells the kernel launcher the text has ended and hides itself.
 */
using UnityEngine;

public class TutorialFinishedTextScript : MonoBehaviour 
{
	float stayedTime = 0.0f;

	public float TimeToStay;
	DirectorScript director;
	
	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find ("Director").GetComponent<DirectorScript>();
	}

	public void ShowTutorialFinishedText()
	{
		// Resetting the countdown here lets the text be shown again after it has hidden itself.
		stayedTime = TimeToStay;
		gameObject.SetActive( true );
	}
	
	// Update is called once per frame
	void Update () 
	{
		stayedTime -= director.pausePanelScript.GetRealTimeDelta();
		if( stayedTime < 0.0f )
		{
			director.kernelLauncherScript.EndTutorialCompleteText();
			gameObject.SetActive( false );
		}
	}
}

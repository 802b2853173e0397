using UnityEngine;

public class SpinnerTutorialTextScript : MonoBehaviour 
{
	float stayedTime = 0.0f;

	float pauseTime = 0;		// Time left until the spinner is moved into position
	public float TimeToPause;		// How long to wait before the spinner is moved into position

	public UILabel label;
	DirectorScript director;
	
	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find ("Director").GetComponent<DirectorScript>();
	}

	public void ShowSpinnerTutorialText()
	{
		pauseTime = TimeToPause;
		gameObject.SetActive( true );
		label.alpha = 1.0f;
	}
	
	/// <summary>
	/// A tap on the text ends this tutorial step and hides it.
	/// </summary>
	void OnClick()
	{
		director.kernelLauncherScript.EndSpinnerTutorialText();
		gameObject.SetActive( false );
	}

	// Update is called once per frame
	void Update () 
	{
		// Each frame subtracts a fixed step taken from the target frame rate, e.g. 1/30 at 30 fps,
		// not the real elapsed time.
		pauseTime -= 1.0f / Application.targetFrameRate;

		if( pauseTime < 0.0f )
		{
			// MaxValue keeps this block from running again and marks the spinner as moved for the
			// check below.
			pauseTime = float.MaxValue;

			// Turn the Spinner into position
			Vector3 spinnerPosition = director.activateSpinnerButtonScript.transform.parent.localPosition;
			spinnerPosition.z = -200;
			director.activateSpinnerButtonScript.transform.parent.localPosition = spinnerPosition;
			director.activateSpinnerButtonScript.EnableButton( true );
		}

		// Once the spinner is in position, point the player at it
		if( pauseTime > TimeToPause || pauseTime < 0.0f  )
		{
			Vector3 viewportPos = director.nguiCamera.WorldToViewportPoint( director.activateSpinnerButtonScript.transform.position );
			viewportPos.z = 1.5f;  // set the depth of the target.
			director.SpawnButterFinger( director.popcornCamera.ViewportToWorldPoint( viewportPos ));
		}
	}
}

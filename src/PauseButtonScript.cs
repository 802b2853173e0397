/*
 * Moves the pause button with its SpringPosition between a spot offset from the bottom-left corner
 * and a spot just below the screen's bottom edge. A click or the Escape key pauses the game by
 * sliding the pause panel in and this button out.
 */
using UnityEngine;

public class PauseButtonScript : MonoBehaviour 
{
	DirectorScript director;
	SpringPosition sp;
	
	public Vector2 cornerOffset;
	
	// Use this for initialization
	void Start () 
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		sp = this.GetComponent<SpringPosition>();
	}
	
	public void MoveIntoPosition(bool moveIntoPos)
	{
		Vector2 effectiveNGUIScreenSize = director.GetEffectiveNGUIScreenSize();
		Vector2 onScreenPos;
		Vector2 offScreenPos;
		
	
			// Positions are centred on the screen, so subtracting half the screen size reaches the
			// bottom-left corner. The hidden y works out to -height/2 - buttonHalfHeight, e.g.
			// -360 - 40 = -400 for a 720-high screen.
			onScreenPos = -effectiveNGUIScreenSize/2 + cornerOffset;	
			float buttonHalfHeight = (this.collider.bounds.extents.y/director.UIRoot2D.transform.localScale.y);
			offScreenPos = -effectiveNGUIScreenSize/2 + cornerOffset + new Vector2(0, -(cornerOffset.y + buttonHalfHeight));
		
		if(moveIntoPos)
		{
			this.transform.localPosition = offScreenPos;
		}
		else
		{
			// When hiding, the spring target becomes the off-screen spot, and the current position
			// is left alone so the button slides down from where it is.
			onScreenPos = offScreenPos;
		}
		
		sp.target = new Vector3(onScreenPos.x, onScreenPos.y, 0);
		sp.enabled = true;
	}
	
	void OnClick()
	{

			// Pausing is ignored until the tutorial is finished.
			if(director.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.TutorialFinished)
			{
				director.pausePanelScript.MoveIntoPosition(true);
				MoveIntoPosition(false);
				if(director.settingsSfxButtonScript.sfxEnabled)
					director.microwaveScript.audio.PlayOneShot(director.pauseSfx);
				FlurryAndroid.logEvent("GamePause", false);	
				
			}		
	}

	void Update ()
	{
		// Escape only acts once the launcher has started.
		if((Input.GetKeyDown(KeyCode.Escape) == true) && (director.kernelLauncherScript.started))
		OnClick();
	}
}

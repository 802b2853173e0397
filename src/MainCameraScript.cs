using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the camera between menu and gameplay poses, fading music and the high-pass filter along
/// the way and toggling background objects.
/// </summary>
public class MainCameraScript : MonoBehaviour {

	public float origFieldOfView;
	
	public Vector3 menuPos;
	public Vector3 menuRot;
	public Vector3 gameplayPos;
	public Vector3 gameplayRot;
	public PositionAtScreenPos[] positionAtLocationScripts;
	
	Quaternion lmStartRot;
	
	DirectorScript directorScript;
	
	LinearMover lm;
	
	public Vector3 rot;
	private Vector3 setRot;
	
	private System.Collections.ArrayList enviromentTransformObjects;
	private System.Collections.ArrayList enviromentObjsOrigTransforms;
	
	private GameObject WindowTextureCam;
	
	// this variable tells you how long it takes for the objects to fly out
	private float objectsFlyOutTime;
	
	private System.Action<bool> motionFinishedCallback;
	
	// returns if in main menu position
	public bool InMenuPosition()
	{
		// Counts as menu only when the camera sits exactly at menuPos and no move is running.
		return this.transform.position == menuPos && lm == null;
	}
	
	public float MusicTargetVolume() 
	{
		if (InMenuPosition())
		{
			return DirectorScript.instance.menuMusicVolume;
		}
		else
		{
			return DirectorScript.instance.gameplayMusicVolume;
		}
		
	}
	
	
	// Use this for initialization
	void Start () 
	{
		origFieldOfView = this.camera.fieldOfView;
		
		/// List all transforms in Enviroment object to handle toggling visibility of game objects in background
		enviromentTransformObjects = new System.Collections.ArrayList();
		enviromentObjsOrigTransforms = new System.Collections.ArrayList();
		
		Transform enviroment = GameObject.Find("Enviroment").transform;
		// Reads only direct children of "Enviroment", not deeper ones.
		foreach(Transform child in enviroment)
		{
			enviromentTransformObjects.Add(child);
			
			OrigTransform origTransform = new OrigTransform();
			origTransform.origPosition = child.position;
			origTransform.origScale = child.localScale;
			
			enviromentObjsOrigTransforms.Add(origTransform);
		}

		
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
		
		directorScript.wallFlowerScript.StartWallpaperTranslation();
	}
	
	public void PlayPopAnim()
	{
		this.animation.Play("RotateCameraClip");
	}
	public void PlayBombPopAnim()
	{
		this.animation.Play("RotateCameraClipBomb");
	}
	
	// the "A" action is basically to press start a game - zoom camera into game play
	public void ZoomIntoGameplay()
	{
		directorScript.wallFlowerScript.EndWallpaperTranslation();
		
		// handle ad mob banner
		directorScript.ShowAdMobBanner(false);
		
		lmStartRot = this.transform.localRotation;
		
		// Every move takes one second of the pause panel's time, so pausing also pauses the
		// camera.
		lm = new LinearMover(this.transform.position, gameplayPos, 1.0f, MoveType.SMOOTHSTEP, directorScript.pausePanelScript.GetTime());
		
		foreach(Transform t in enviromentTransformObjects)
		{
			if(t.animation != null)
			{
				// Plays the scenery clips forward; ZoomBackToMainMenu plays them backward from the
				// end.
				t.animation[t.animation.clip.name].speed = 1;
				t.animation.Play();
			}
		}
		
		// move buttons into position
		MoveMainMenuButtonsIntoPosition(false);
	}
	
	public void MoveMainMenuButtonsIntoPosition(bool moveIn)
	{
		// move buttons in position
		foreach(PositionAtScreenPos s in positionAtLocationScripts)
		{
			s.MoveIntoPosition(moveIn);
		}
	}
	
	// zoom back to main menu
	public void ZoomBackToMainMenu(System.Action<bool> motionFinishedCallbackIn)
	{
		if (motionFinishedCallbackIn != null) {
			
			// Callbacks add up across calls and are never cleared here; callers remove theirs with
			// UnregisterMotionDoneCallback. Each finished move calls them with true (gameplay) or
			// false (menu).
			motionFinishedCallback += motionFinishedCallbackIn;
		}
		
		lmStartRot = this.transform.localRotation;
		
		lm = new LinearMover(this.transform.position, menuPos, 1.0f, MoveType.SMOOTHSTEP, directorScript.pausePanelScript.GetTime());
		
		// first enable scene objects
		EnableSceneObjects(true);
		
		// then animate them flying back
		foreach(Transform t in enviromentTransformObjects)
		{
			if(t.animation != null)
			{
				t.animation[t.animation.clip.name].speed = -1;
				t.animation[t.animation.clip.name].time = t.animation[t.animation.clip.name].length;
				t.animation.Play();
			}
		}
		
		// Menu buttons stay hidden while the popped bag is out.
		if (!directorScript.microwaveScript.popcornBagAfter.gameObject.activeSelf)
		{
			MoveMainMenuButtonsIntoPosition(true);
		}
	}
	
	// unregister call back
	public void UnregisterMotionDoneCallback( System.Action<bool> actionToUnregister)
	{
		motionFinishedCallback -= actionToUnregister;
	}
	
	// zoom to bag shake
	public void ZoomToBagShake()
	{
		// make a.k.a "openning" the microwave
		directorScript.microwaveScript.OpenDoor(true, true);
		
		ZoomBackToMainMenu(null);
	}
	
	public void EnableSceneObjects(bool enable)
	{
		foreach(Transform t in enviromentTransformObjects)
		{
			// skip the wall, because it needs to be seen in the menu as well
			if(t.gameObject.name.CompareTo("Wall") != 0)
			{
				t.gameObject.SetActive(enable);
			}		
		}
		
		if(!enable)
		{
			// disable banner ad
			directorScript.ShowAdMobBanner(enable);
		}
		
		// update the button on the play screen with no powerups
		directorScript.MenuButtonParent.gameObject.SetActive(enable);
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{	
		// this for moving camera between main menu and gameplay
		if(lm != null)
		{
			if(!lm.DoneMoving(directorScript.pausePanelScript.GetTime()))
			{
				this.transform.position = lm.Move(directorScript.pausePanelScript.GetTime());
				
				Vector3 eulerAngles = generateRotationFromLm(lm);	
				
				setRot = eulerAngles;
				this.transform.localRotation = Quaternion.Euler(eulerAngles);
				
				// Eased progress drives the filter and a crossfade between the menu and gameplay
				// volumes.
				float cutoffFactor = Mathf.SmoothStep(0, 1, lm.getMovePercent(directorScript.pausePanelScript.GetTime()));
				
				if(lm.endPos == menuPos)
				{
					directorScript.mainMenuHighPassFilter.cutoffFrequency = cutoffFactor * directorScript.MenuCutoffFreq;
					
					if (directorScript.settingsMusicButtonScript.musicOn)
					{
						directorScript.audio.volume = cutoffFactor * directorScript.menuMusicVolume + (1.0f - cutoffFactor) * directorScript.gameplayMusicVolume;
					}
				}
				else
				{
					directorScript.mainMenuHighPassFilter.cutoffFrequency = (1.0f - cutoffFactor) * directorScript.MenuCutoffFreq;
					
					if (directorScript.settingsMusicButtonScript.musicOn)
					{
						directorScript.audio.volume = (1.0f - cutoffFactor) * directorScript.menuMusicVolume + cutoffFactor * directorScript.gameplayMusicVolume;
					}
				}

			}
			else
			{
				// Snaps to the exact end pose, since the last eased frame can stop short.
				this.transform.position = lm.endPos;
				
				Vector3 eulerAngles = generateRotationFromLm(lm);
				
				setRot = eulerAngles;
				this.transform.localRotation = Quaternion.Euler(eulerAngles);

				if(lm.endPos == menuPos)
				{
					directorScript.mainMenuHighPassFilter.cutoffFrequency = directorScript.MenuCutoffFreq;
					
					if (directorScript.settingsMusicButtonScript.musicOn)
					{
						directorScript.audio.volume = directorScript.menuMusicVolume;
					}
					
					directorScript.wallFlowerScript.StartWallpaperTranslation();;
					
					if(motionFinishedCallback != null)
						motionFinishedCallback(false);
				}
				else
				{
					// disable the background objects here
					EnableSceneObjects(false);
					
					directorScript.mainMenuHighPassFilter.cutoffFrequency = 0.0f;
					
					if (directorScript.settingsMusicButtonScript.musicOn)
					{
						directorScript.audio.volume = directorScript.gameplayMusicVolume;
					}
					
					if(motionFinishedCallback != null)
						motionFinishedCallback(true);
				}
				
				lm = null;
			}
		}
		
		// Runs every frame even when idle, so the public rot offset always adds to the pose.
		this.transform.localRotation = Quaternion.Euler(setRot + rot);
		
	}
	
	Vector3 generateRotationFromLm(LinearMover lmIn)
	{
		float percent = lmIn.getMovePercent(directorScript.pausePanelScript.GetTime());
		
		// Slerps from the rotation the move began with, so a move started halfway still blends
		// smoothly.
		Vector3 eulerAngles = Quaternion.Slerp(lmStartRot, Quaternion.Euler(gameplayRot), percent).eulerAngles;
		
		if(lmIn.endPos == menuPos)
		{
			eulerAngles = Quaternion.Slerp(lmStartRot, Quaternion.Euler(menuRot), percent).eulerAngles;
		}
		
		return eulerAngles;
	}
	
	class OrigTransform
	{
		public Vector3 origPosition;
		public Vector3 origScale;
	}
}

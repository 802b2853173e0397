/*
 * Shows the frenzy banner. MoveIntoPosition(true) plays its animation and start sound. While the
 * animation plays, Update copies spriteAlpha to the sprite; once it ends, Update hides the sprite
 * and deactivates the object.
 */
using UnityEngine;

public class FrenzyPanelScript : MonoBehaviour 
{
	public UISprite frenzySprite;
	public float spriteAlpha;
	
	private DirectorScript director;
	
	void Start()
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	public void MoveIntoPosition(bool moveIntoPos)
	{
		gameObject.SetActive(true);
		if (moveIntoPos)
		{
			animation.Play();
			if (director.settingsSfxButtonScript.sfxEnabled)
				director.sfxAudio.PlayOneShot(director.startFrenzyClip);
		}
		else
		{
			frenzySprite.alpha = 0;
		}
	}
	
	public void ShakeCamera()
	{
		director.mainCameraScript.PlayPopAnim();
	}
	
	void Update()
	{
		if (animation.isPlaying)
		{
			frenzySprite.alpha = spriteAlpha;
		}
		else
		{
			frenzySprite.alpha = 0;
			gameObject.SetActive(false);
		}
	}
}

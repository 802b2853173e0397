using UnityEngine;

// Base of the main menu buttons: a press plays the button's animation, and the clip's end
// (animation event "AnimationFinished") does the button's job.
public class MenuButtonScript : MonoBehaviour {
	public DirectorScript director;
	
	protected void Awake()
	{
		if(director == null)
			director = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	public void AnimatePress()
	{
		// Keeps the microwave from starting a round while the button opens its panel.
		director.MenuButtonOpening = true;
		animation.Play();
	}
	
	protected virtual void AnimationFinished()
	{
		director.MenuButtonOpening = false;
	}
}

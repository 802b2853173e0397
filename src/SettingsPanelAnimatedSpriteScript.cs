using UnityEngine;

// Cycles the sprite through its frames while loopAnimation is on; off shows the first frame.
public class SettingsPanelAnimatedSpriteScript : MonoBehaviour {
	public UISprite sprite;
	public string[] frameNames;
	public float frameTime = 0.1f;
	
	public bool loopAnimation;
	
	int frame;
	float timeInFrame;
	
	public void ToggleAnimation()
	{
		loopAnimation = !loopAnimation;
	}
	
	void Update()
	{
		if(loopAnimation)
		{
			timeInFrame += Time.deltaTime;
			if(timeInFrame >= frameTime)
			{
				timeInFrame = 0;
				frame = (frame + 1) % frameNames.Length;
			}
		}
		else
		{
			frame = 0;
		}
		sprite.spriteName = frameNames[frame];
	}
}

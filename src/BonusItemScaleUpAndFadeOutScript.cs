/*
 * Copies the animated scale and alpha fields onto the transform and sprite each frame while the
 * Animation plays; ResetScale puts back the Start-time scale and hides the sprite.
 */
using UnityEngine;

public class BonusItemScaleUpAndFadeOutScript : MonoBehaviour {

	public float scale;
	public float alpha;
	
	public Vector3 origScale;
	
	public UISprite sprite;
	
	// Use this for initialization
	void Start () {
		origScale = transform.localScale;
		sprite = gameObject.GetComponent<UISprite>();
	}
	
	public void ResetScale() {
		transform.localScale = origScale;
		sprite.alpha = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(animation.isPlaying) {
			transform.localScale = origScale*scale;
			sprite.alpha = alpha;
		}
	}
}

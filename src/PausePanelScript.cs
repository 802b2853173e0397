/*
 * Pauses by springing the panel and its background in front of the scene and setting
 * Time.timeScale to 0; unpausing springs both off screen and restores scale 1, and Update
 * deactivates the panel once the spring stops.
 */
using UnityEngine;

public class PausePanelScript : MonoBehaviour {

	private SpringPosition sp;
	
	public Vector3 offScreenPosition;
	
	public float backgroundAlpha;
	
	public UISprite background;
	
	public IrisScript irisScript;
	
	// Use this for initialization
	void Awake () {
		sp = GetComponent<SpringPosition>();
		MoveIntoPosition(false);
	}
	
	public void MoveIntoPosition(bool moveIntoPos) {
		if(moveIntoPos) {
			sp.target = new Vector3(0, 0, -701);
			background.transform.localPosition = new Vector3(0, 0, -700);
			background.alpha = backgroundAlpha;
			// A time scale of 0 halts Time.deltaTime-driven motion, including anything reading
			// GetDeltaTime.
			Time.timeScale = 0;
			gameObject.SetActive(true);
		}
		else {
			sp.target = offScreenPosition;
			background.transform.localPosition = offScreenPosition;
			background.alpha = 0;
			Time.timeScale = 1;
		}
		sp.enabled = true;
	}
	
	public bool isPaused() {
		// Paused state is read from the spring target, so this must match the -701 set in
		// MoveIntoPosition.
		return sp.target == new Vector3(0, 0, -701);
	}
	
	public float GetTimeScale() {
		return Time.timeScale;
	}
	
	public void SetTimeScale(float timeScale) {
		Time.timeScale = timeScale;	
	}
	
	public float GetDeltaTime() {
		return Time.deltaTime;
	}

    public float GetTime()
    {
        return Time.time; 
    }
	
	public float GetRealTime() {
		return Time.realtimeSinceStartup;
	}
	
	public float GetRealTimeDelta() {
		// A fixed step from Application.targetFrameRate, unaffected by timeScale: 60 gives about
		// 0.0167 seconds.
		return 1.0f / Application.targetFrameRate;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!sp.enabled && sp.target == offScreenPosition) {
			gameObject.SetActive(false);
		}
	}
}

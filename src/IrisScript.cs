using UnityEngine;
using System;

public class IrisScript : MonoBehaviour {

	private DirectorScript director;
	private float irisPosition;
	
	public float irisSpeed;
	
	public float maxIrisOpening;
	
	private float directionSign;
	
	private float irisFringeSize;
	
	private Action<bool> movementDoneCallback;
	
	// Use this for initialization	
	void Start () {
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		irisFringeSize = renderer.material.GetFloat("_FringeSize");
		// Starts at 1 rather than at either end of the clamped range.
		irisPosition = 1;
	}
	
	public void UnregisterMotionDoneCallback(Action<bool> actionToUnregister) {
		movementDoneCallback -= actionToUnregister; 
	}
	
	public void OpenIris(bool open, Action<bool> irisMovementDoneCallback) {
		directionSign = (open ? 1 : -1);
		renderer.enabled = true;
		// Callbacks accumulate; callers remove theirs with UnregisterMotionDoneCallback.
		movementDoneCallback += irisMovementDoneCallback;
		gameObject.SetActive(true);
	}
	// Update is called once per frame
	void Update () {		
		// The fixed real-time step keeps the iris moving while the game is paused at timeScale 0.
		irisPosition += directionSign*irisSpeed*director.pausePanelScript.GetRealTimeDelta();
		
		irisPosition = Mathf.Clamp(irisPosition, -irisFringeSize, maxIrisOpening); 

		// While fully closed, the callback gets false every frame and the object stays active.
		if (irisPosition <= -irisFringeSize && movementDoneCallback != null) {
			movementDoneCallback (false);
		}

		// When fully open, callbacks get true and the object deactivates, but they are not
		// cleared.
		if(irisPosition >= maxIrisOpening) {
			if(movementDoneCallback != null) {
				movementDoneCallback (true);
			}
			gameObject.SetActive (false);
		}
		
		// The position is brought to 0..1 over its range for SmoothStep. With fringe 0.1 and max 1.5,
		// a position of -0.1 gives radius -0.1, and 1.5 gives 1.5.
		renderer.material.SetFloat("_IrisRadius", 
			Mathf.SmoothStep(-irisFringeSize, maxIrisOpening, (irisPosition + irisFringeSize) / (maxIrisOpening + irisFringeSize)));
		

	}
}

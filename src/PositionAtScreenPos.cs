using UnityEngine;

public class PositionAtScreenPos : MonoBehaviour {
	
	public float 		movementSpeed;
	
	public Vector3		onScreenPosition;
	public Vector3		offScreenPosition;
	public Vector3		targetScreenPos;
	public Vector3 		localPosOffset;
	// Update is called once per frame
	void Update () {
		
		Camera nguiCamera = DirectorScript.instance.nguiCamera;
		Vector3 targetWorldPos = nguiCamera.ViewportToWorldPoint( targetScreenPos ) + localPosOffset;
		Vector3 delta = targetWorldPos - transform.position;
		
		// Moves a fixed fraction of the remaining gap each frame, so the panel eases in; e.g. 0.1
		// covers 10% per frame.
		transform.position += delta * movementSpeed;
		
		// Disables the panel once within two speed units of its off-screen spot, when moving there.
		if ( targetScreenPos == offScreenPosition && Vector3.Distance( transform.position, nguiCamera.ViewportToWorldPoint( offScreenPosition ) ) < movementSpeed * 2.0f ) {
			gameObject.SetActive( false );
		}
	}
	
	public void MoveIntoPosition( bool moveIntoPosition ) {
		// Reactivates first, since Update does not run while the object is inactive.
		gameObject.SetActive( true );
		if ( moveIntoPosition ) {
			targetScreenPos = onScreenPosition;
		}
		else {
			targetScreenPos = offScreenPosition;
		}
	}
}

using UnityEngine;

public class DisableOnAnimationFinish : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
		// Deactivates once the legacy Animation stops; nothing here turns it back on.
		if(!animation.isPlaying) {
			gameObject.SetActive(false);
		}
	}
}

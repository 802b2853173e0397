using UnityEngine;

public class ParticleRemoveScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void Reset () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Uses its own system if present, otherwise the first child's.
		if (particleSystem != null) {
			if (!particleSystem.isPlaying) {
				Destroy (gameObject);
			}
		}
		else if( transform.childCount < 1 || !transform.GetChild(0).particleSystem.isPlaying) {		
			Destroy(gameObject);
		}
	}
}

using UnityEngine;

public class ButterParticleRemoveScript : MonoBehaviour {

	public ParticleSystem butterParticles;
	
	public GameObjectPool poolToReturnTo;
	
	// Use this for initialization
	void Start () {
		// Needs a scene object named "Director".
		DirectorScript director = GameObject.Find("Director").GetComponent<DirectorScript>();
		poolToReturnTo = director.butterParticlePool;
	}
	
	// Update is called once per frame
	void Update () {
		// Returns this object to the pool once the butter system stops.
		if(!butterParticles.isPlaying) {
			poolToReturnTo.ReturnObject(gameObject);
		}
	}
}

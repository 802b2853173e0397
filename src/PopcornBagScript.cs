/*
 * Sets the bag's yaw each frame to the pause panel's time multiplied by rotRate degrees, so its
 * spin follows that clock.
 */
using UnityEngine;

public class PopcornBagScript : MonoBehaviour {
	public float rotRate;
	private DirectorScript director;

    void Start() {
        director = GameObject.Find("Director").GetComponent<DirectorScript>();
    }
	
    void Update() {
		transform.localRotation = Quaternion.Euler(0, director.pausePanelScript.GetTime() * rotRate, 0);
	}
}

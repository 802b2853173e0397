/*
 * Plays a particle effect on Reset and hands this object back to the director's pool about 1.4
 * seconds later, through two chained Invoke delays (1.2 plus 0.2).
 */
using UnityEngine;

public class ConnectCornParticleScript : MonoBehaviour {
    GameObjectPool poolToReturnTo;
    public ParticleSystem particleSystem;
    public ParticleSystem ringSystem;
	// Use this for initialization
	void Start () {
        // Start must run before the return fires, or poolToReturnTo is still null.
        poolToReturnTo = GameObject.Find("Director").GetComponent<DirectorScript>().KernelAddToQueueParticlePool;
	}
	
	public void Reset() {
        Invoke("ReturnObject", 1.2f); //This needs to match the longest particle time
        particleSystem.Play();
	}

    private void ReturnObject()
    {
        Invoke("finalizeReturn", 0.2f);
    }

    private void finalizeReturn()
    {
        poolToReturnTo.ReturnObject(gameObject);
    }
}

/*
 * Colors a pooled connecting plane through its material's _MainTexColor. Reset applies
 * initialColor. PlayFadeToRedAnimation plays the animation and stores the queue, and during
 * playback Update copies col to the material. RemoveSelf hands that queue to
 * RemoveBurntKernelQueue before pooling the plane; RemoveLine only pools it.
 */
using UnityEngine;

public class TargetConnectingPlaneScript : MonoBehaviour 
{
	public Color initialColor;
	public Color col;
	
	DirectorScript.KernelQueue kernelQueue;
	
	// Communication
	private DirectorScript directorScript;

	// Use this for initialization
	void Start () 
	{
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	public void Reset()
	{
		col = initialColor;
		renderer.material.SetColor("_MainTexColor", col);
	}
	
	public void RemoveLine()
	{
		directorScript.TargetConnectingPlanePool.ReturnObject(this.gameObject);
	}
	
	public void PlayFadeToRedAnimation(DirectorScript.KernelQueue queue)
	{
		animation.Play();
		kernelQueue = queue;
	}
	
	public void RemoveSelf()
	{
		directorScript.RemoveBurntKernelQueue(kernelQueue);
		directorScript.TargetConnectingPlanePool.ReturnObject(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (animation.isPlaying)
			renderer.material.SetColor("_MainTexColor", col);
	}
}

/*
 * Flashes a coloured overlay over the wall. Each Play method tints the material with zero alpha,
 * activates the object and plays the same fade clip, so the methods differ only in colour. Update
 * hides the object again once the clip has stopped.
 */
using UnityEngine;

public class WallColorOverlayScript : MonoBehaviour {
	
	public void PlayMultiplierFlash(){
		renderer.material.color = new Color(1, 1, 1, 0);
		gameObject.SetActive(true);
		animation.Play("RedFadeInAnimation");
	}
	
	public void PlayBurntKernelFlash(){
		renderer.material.color = new Color(1, 0, 0, 0);
		gameObject.SetActive(true);
		animation.Play("RedFadeInAnimation");
	}
	
	public void PlaySteadyFlash(){
		renderer.material.color = new Color(0, 0, 1, 0);
		gameObject.SetActive(true);
		animation.Play("RedFadeInAnimation");
	}
	
	public void PlayRiskyFlash(){
		renderer.material.color = new Color(0, 1, 0, 0);
		
		gameObject.SetActive(true);
		
		animation.Play("RedFadeInAnimation");
	}
	
	void Update(){
		// Update runs only while the object is active, so the overlay hides itself on the first
		// frame after its clip ends.
		if(!animation.isPlaying){
			gameObject.SetActive(false);
		}
	}
}

/*
 * Colors and animates a pooled target icon. The color is handled as for the connecting plane:
 * Reset applies initialCol and the animation drives col. Update adds a short pop-in on the pause
 * panel's real clock and a steady spin.
 */
using UnityEngine;

public class TargetIconScript : MonoBehaviour 
{
	public Vector3 rotationVector;
	public Color initialCol;
	public Color col;
	
	DirectorScript.KernelQueue kernelQueue;
	
	// Communication
	private DirectorScript directorScript;
	
	private float startTime;
	private Vector3 startScale;
	
	void Awake()
	{
		startScale = transform.localScale;
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	void Start()
	{
		Reset();
	}
	
	public void Reset()
	{
		transform.localScale = startScale;
		// Reset restarts the pop-in on every reuse from the pool.
		startTime = directorScript.pausePanelScript.GetRealTime();
		col = initialCol;
		renderer.material.SetColor("_MainTexColor", col);
	}
	
	public void RemoveIcon()
	{
		directorScript.TargetIconPool.ReturnObject(this.gameObject);
	}
	
	public void PlayFadeToRedAnimation(DirectorScript.KernelQueue queue)
	{
		animation.Play();
		kernelQueue = queue;
	}
	
	public void RemoveSelf()
	{
		directorScript.RemoveBurntKernelQueue(kernelQueue);
		directorScript.TargetIconPool.ReturnObject(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (animation.isPlaying)
			renderer.material.SetColor("_MainTexColor", col);
		
		// subtle startup animation
		float animPeriod = 0.2f;
		float timeElapsed = directorScript.pausePanelScript.GetRealTime() - startTime;
		// Over 0.2 s of real time the icon grows to full size by 0.1 s; for example, at 0.05 s
		// progress is 0.25 and the scale is half.
		float progress = timeElapsed/animPeriod;
		if (progress < 0.5f)
		{
			transform.localScale = startScale*Mathf.SmoothStep(0, 1, 2*progress);
		}
		else if (progress < 1f)
		{
			// Between 0.1 and 0.2 s it shrinks back toward zero.
			transform.localScale = startScale*Mathf.SmoothStep(1, 0, 2*(progress-0.5f));
		}
		else
		{
			// From 0.2 s on, it stays at full size.
			transform.localScale = startScale;
		}
		
		// rotationVector is in degrees per unit of the pause panel's real time delta.
		transform.localRotation *= Quaternion.Euler(rotationVector*directorScript.pausePanelScript.GetRealTimeDelta());
	}
}

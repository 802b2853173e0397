/*
 * Moves a touch pointer with a trail and click particles, shown only while the launcher runs or
 * the after-bag is active. MoveToPos activates the object and sets shouldEnable1. Update moves
 * that flag into shouldEnable2 and calls Enable on the following Update. Enable restores the trail
 * time and shows the renderers only once the tutorial is finished. Disable hides everything and
 * sets the trail time to zero.
 */
using UnityEngine;

public class MousePointerScript : MonoBehaviour 
{
	// Fun trail and click particles
	private TrailRenderer trail;
	/// <summary>
	/// The trail length saved in Awake, which Enable restores after Disable has set it to zero.
	/// </summary>
	private float trailTime;
	private Vector3 origScale;
	public GameObject clickParticles;
	private ParticleSystem particles;
	
	//Communication
	private DirectorScript directorScript;
	
	private bool shouldEnable1, shouldEnable2;
	
	void Awake()
	{
		// fun trail and click particles setup
		trail = gameObject.GetComponent<TrailRenderer>();
		trailTime = trail.time;
		origScale = transform.localScale;
		
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	void Start()
	{
		// The click particles are created once, parented to the pointer, and start inactive.
		particles = ((GameObject)Instantiate(clickParticles, transform.position, clickParticles.transform.localRotation)).GetComponent<ParticleSystem>();
		particles.gameObject.SetActive(false);
		particles.gameObject.transform.parent = transform;
	}
		
	// Moves mouse pointer to the specified position
	public void MoveToPos(Vector3 pos)
	{
		// popcornBagAfter is checked for null before activeSelf is read.
		bool canShowMouse = (directorScript.kernelLauncherScript.started
		  || (directorScript.microwaveScript.popcornBagAfter != null && directorScript.microwaveScript.popcornBagAfter.activeSelf));
		if (canShowMouse)
		{
			if (!gameObject.activeSelf)
			{
				gameObject.SetActive(true);
				// The flag is set only on the frame the pointer turns on, so a pointer that is
				// already active is never enabled again.
				shouldEnable1 = true;
			}
			
			transform.position = pos;
		}
	}
	
	private void Enable()
	{
		trail.time = trailTime;
		if (directorScript.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.TutorialFinished)
		{
			renderer.enabled = true;
			trail.renderer.enabled = true;
		}
		else
		{
			renderer.enabled = false;
			trail.renderer.enabled = false;
		}
	}
	
	// Call when user is no longer touching the screen
	public void Disable()
	{
		gameObject.SetActive(false);
		// A zero trail time hides the trail until Enable brings the saved time back.
		trail.time = 0;
		renderer.enabled = false;
		if (particles != null)
			particles.gameObject.SetActive(false);
	}
	
	public void PlayClickParticles()
	{
		bool canShowMouse = (directorScript.kernelLauncherScript.started
		  || (directorScript.microwaveScript.popcornBagAfter != null && directorScript.microwaveScript.popcornBagAfter.activeSelf));
		if (canShowMouse)
		{
			particles.gameObject.SetActive(true);
			particles.Clear();
			particles.Play();
		}
	}
	
	void Update()
	{
		if (shouldEnable2)
		{
			Enable();
		}
		// Two stages put a full Update between activation and Enable.
		shouldEnable2 = shouldEnable1;
		shouldEnable1 = false;
	}
}

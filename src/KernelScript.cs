/*
 * Drives one pooled popcorn kernel. Reset runs from Start and on each reuse; it clears the state
 * and schedules the launch. Update launches the kernel once launchDelayTime drops below zero, then
 * spins it, starts tutorials, runs the laser sequence for a lased burnt kernel and removes the
 * kernel when it leaves the play area. Pop turns a regular kernel into popped corn, particles,
 * sound and points and returns it to the kernel pool; a burnt kernel instead flashes the wall, is
 * marked scored and reports an achievement. In edit mode, indicator planes preview the launch
 * path.
 */
using UnityEngine;

/// <summary>
/// Start and Update also run in the editor, and the indicator plane branches depend on that.
/// </summary>
[ExecuteInEditMode]
public class KernelScript : MonoBehaviour 
{
	private string[] PoppedCornNames = {"popcorn1_prefab", "popcorn2_prefab", "popcorn3_prefab", "popcorn4_prefab", "popcorn5_prefab"};
	public float RotMin, RotMax, XVelMin, XVelMax, YVelMin, YVelMax;
	public bool isBurnt;
	public bool hasBeenScored;
	public GameObject kernel, burntKernel;
	public Vector3 launchVel, launchAngVel;
	/// <summary>
	/// Seconds left before launch, counted down by the pause panel's delta; float.MaxValue marks a
	/// kernel that has already launched, and several checks in Update test for it.
	/// </summary>
	public float launchDelayTime;
	
	// The queue this kernel is added to. We determine which queue this kernel is added to in DirectorScript.
	public DirectorScript.KernelQueue queueAddedTo;
	
	/// <summary>
	/// Euler degrees per frame, applied to both kernel models.
	/// </summary>
	private Vector3 angVel;
	private GameObject shadowPlane;
	[SerializeField]
	private GameObject[] indicatorPlanes;
	private DirectorScript directorScript;
	
	// Laser stuff
	private float LaserPowerupStartLaseTime = 0.75f;
	/// <summary>
	/// From the start of the lase, the beam shows until 0.75 s, the kernel scales from 0.75 to 0.9
	/// s, and after 0.9 s it is removed.
	/// </summary>
	private float LaserPowerupBurntTransformTime = 0.9f;
	private float BurntPopcornLaseScale = 2;
	private float startTime;
	private GameObject laserHalo;
	private GameObject laserBeam;
	private Vector3 laserOrigin;
	private Vector3 origScale;
	private bool lase;
	
	// Scale when the kernel launches and bounces up after being added to a queue/initial launch.
	public float bounceAnimScale = 1;
	
	public GameObject burntKernelBackdrop;
	
	void Awake()
	{
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
		origScale = transform.localScale;
	}
	
	void Start ()
	{
		// Setup indicator planes for editor
		if (!Application.isPlaying)
		{
			// These are created only in edit mode, but Update reads them only when not playing.
			// Those of an earlier Start are destroyed first, so they don't pile up in the scene.
			if (indicatorPlanes != null) foreach (GameObject plane in indicatorPlanes) DestroyImmediate(plane);
			indicatorPlanes = new GameObject[20];
			
			GameObject objectToInstantiate = Resources.Load("Prefabs/IndicatorPlane") as GameObject;
			
			for (int i = 0; i < indicatorPlanes.Length; i++)
			{
				indicatorPlanes[i] = (GameObject)Instantiate(objectToInstantiate, objectToInstantiate.transform.position, objectToInstantiate.transform.rotation);
				indicatorPlanes[i].transform.parent = GameObject.Find("IndcPlaneParent").transform;
			}
		}
		Reset();
	}
	
	public void Reset()
	{
		bounceAnimScale = 1;
		hasBeenScored = false;
		// The body ends kinematic with zero velocity, so it stays put until Update switches
		// kinematic off at launch.
		lase = false;
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		rigidbody.isKinematic = true;
		queueAddedTo = null;
		// startTime becomes the launch moment, on the pause panel's clock when one exists and on
		// Time.time otherwise.
		if (directorScript.pausePanelScript != null)
			startTime = directorScript.pausePanelScript.GetTime() + launchDelayTime;
		else
			startTime = Time.time + launchDelayTime;
		if (isBurnt)
			ChangeToBurntKernel();
		else
			ChangeToRegularKernel();
	}
	
	public void ChangeToBurntKernel(bool hasBeenScoredIn = false)
	{
		kernel.SetActive(false);
		burntKernel.SetActive(true);
		burntKernelBackdrop.SetActive(true);
		isBurnt = true;
		// The default argument means a plain call also clears hasBeenScored.
		hasBeenScored = hasBeenScoredIn;
	}
	public void ChangeToRegularKernel()
	{
		kernel.SetActive(true);
		burntKernel.SetActive(false);
		burntKernelBackdrop.SetActive(false);
		isBurnt = false;
	}
	
	public void AddToQueue(DirectorScript.KernelQueue newQueue)
	{
		queueAddedTo = newQueue;
		if (!isBurnt)
			animation.Play("KernelBounceAnim");
		GameObject connectCornParticles = directorScript.KernelAddToQueueParticlePool.GetObject();
		connectCornParticles.transform.position = transform.position;
		connectCornParticles.GetComponent<ConnectCornParticleScript>().Reset();
	}
	
	public void RemoveFromQueue()
	{
		queueAddedTo = null;
	}
	
	public bool HasBeenScored()
	{
		return hasBeenScored;
	}
	
	public void Pop()
	{
		directorScript.mainCameraScript.PlayPopAnim();
		directorScript.microwaveScript.PlayPopAnim();
		
		if (!isBurnt)
		{	// Popping a regular kernel
			// The same random angles serve as the starting rotation and as the angular velocity.
			Vector3 startingRot = new Vector3(Random.Range(RotMin, RotMax), Random.Range(RotMin, RotMax), Random.Range(RotMin, RotMax));
			// Create popped corn from the object pools
			GameObject poppedCorn = directorScript.kernelLauncherScript.popcornPool.GetObject();
			poppedCorn.transform.position = transform.position;
			poppedCorn.transform.localRotation = Quaternion.Euler(startingRot);
			poppedCorn.rigidbody.velocity = new Vector3(Random.Range(XVelMin, XVelMax), Random.Range(YVelMin, YVelMax), 0);
			poppedCorn.rigidbody.angularVelocity = startingRot;
			poppedCorn.GetComponent<PoppedCornScript>().Reset();
			
			// Create pop particles
			CornPopParticlesScript particles = directorScript.KernelPopParticlePool.GetObject().GetComponent<CornPopParticlesScript>();
			particles.transform.position = transform.position;
			particles.Reset(directorScript.KernelPopParticlePool);

			
			// Play pop sfx
			if (directorScript.settingsSfxButtonScript.sfxEnabled)
			{
				directorScript.sfxAudio.PlayOneShot(directorScript.popSoundEffects[Random.Range(0, directorScript.popSoundEffects.Length)]);
			}
			
			directorScript.scorePanelScript.AddPoints(directorScript.PopKernelPoints);
			
			// Only regular kernels leave play when popped; burnt ones stay, marked as scored.
			RemoveSelf();
		}
		else
		{	// Popping a burnt kernel

			directorScript.wallColorOverlay.PlayBurntKernelFlash();
			hasBeenScored = true;
			
			// Play burnt kernel sound
			if (directorScript.settingsSfxButtonScript.sfxEnabled)
			{
				directorScript.sfxAudio.PlayOneShot(directorScript.burntKernelSfx);
			}
			
			directorScript.gameCenterManagerScript.ReportAchievement(GameCenterManagerScript.Achievements.BURNER, 100);
		}
	}
	
	// Spawns the laser line going towards the burnt kernel.
	private void SpawnLaserLine()
	{
		// The null check builds the beam and plays its power-up sound only once, although Update
		// calls this every frame of the first laser phase.
		if (laserBeam == null)
		{
			GameObject objectToInstantiate = Resources.Load("Prefabs/LaserEffect/wave billboard 11") as GameObject;
			laserBeam = (GameObject)Instantiate(objectToInstantiate, transform.position, Quaternion.Euler(Vector3.zero));

			if (directorScript.settingsSfxButtonScript.sfxEnabled)
			{
				directorScript.sfxAudio.PlayOneShot(directorScript.laserGunPower);
			}
			
			//figure out which side laser (below screen) is closest
			if (Mathf.Abs(Vector3.Distance(transform.position, directorScript.kernelLauncherScript.laserOrigin1.position)) > Mathf.Abs(Vector3.Distance(transform.position, directorScript.kernelLauncherScript.laserOrigin2.position)))
			{
				// The nearer of the two origins is used; on a tie, laserOrigin1 is chosen.
				laserOrigin = directorScript.kernelLauncherScript.laserOrigin2.position;
			}
			else
			{
				laserOrigin = directorScript.kernelLauncherScript.laserOrigin1.position;
			}
		}
	}
	// Spawns the explosion halo at the burnt kernel
	private void SpawnLaserHalo()
	{
		// Created once, like the beam.
		if (laserHalo == null)
		{
			GameObject objectToInstantiate = Resources.Load("Prefabs/LaserEffect/Explosion 10") as GameObject;
			laserHalo = (GameObject)Instantiate(objectToInstantiate, transform.position, Quaternion.Euler(Vector3.zero));

			if (directorScript.settingsSfxButtonScript.sfxEnabled)
			{
				directorScript.sfxAudio.PlayOneShot(directorScript.laserGunLaseSfx[Random.Range(0, directorScript.laserGunLaseSfx.Length)]);
			}
		}

	}

	private void UpdateLaserLine()
	{
		if (laserBeam != null)
		{
			laserBeam.transform.position = transform.position;
			
			Vector3 dir = (transform.position - laserOrigin).normalized;
			float cosTheta = Vector3.Dot(dir, Vector3.down);
			// This is the angle between the beam and straight down. Acos gives only 0 to 180
			// degrees, so the side the beam is on gives its sign.
			float Theta = Mathf.Acos(cosTheta);
			if (dir.x < 0) Theta = -Theta;

			// Radians become degrees; for example, dir (0.707, 0.707, 0) gives cosTheta -0.707, so
			// Theta is 135 degrees, kept positive because x is positive.
			laserBeam.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Theta*(180/Mathf.PI)));
		}
	}
	
	public void RemoveSelf()
	{
		RemoveLaserLine();
		
		if (directorScript.kernelLauncherScript.kernelBeingLased == gameObject)
			directorScript.kernelLauncherScript.kernelBeingLased = null;
		// Zeroing these means a reused kernel starts regular and with no delay unless the caller
		// sets them before Reset.
		launchDelayTime = 0;
		isBurnt = false;
		directorScript.kernelLauncherScript.kernelPool.ReturnObject(this.gameObject);
	}
	
	/// <summary>
	/// The return value tells Update whether a beam existed, which decides whether the kernel
	/// finishes or the timing restarts.
	/// </summary>
	private bool RemoveLaserLine()
	{
		if (laserBeam != null)
		{
			Destroy(laserBeam);
			return true;
		}
		return false;
	}
	
	public void Lase()
	{
		lase = true;
		// The lase timing restarts from now; unlike Reset, this reads the pause panel without
		// checking it for null.
		startTime = directorScript.pausePanelScript.GetTime();
	}
	
	void Update ()
	{
		// The size is rebuilt every frame from origScale, so the lase scaling below overrides it
		// only for that frame.
		transform.localScale = origScale*bounceAnimScale;
		if (!Application.isPlaying)
		{
			Vector3 pos = rigidbody.position;
			Vector3 vel = launchVel;
			// The scale is reduced before it is assigned, so the first plane gets 0.27, the second
			// 0.243, and so on.
			Vector3 scale = new Vector3(0.3f, 0.3f, 0.3f);
			for (int i = 0; i < indicatorPlanes.Length; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					// Each plane sits 8 fixed steps further along the predicted path, with drag
					// damping the velocity and gravity added.
					vel += (-vel*rigidbody.drag +  Physics.gravity)*Time.fixedDeltaTime;
					pos += vel*Time.fixedDeltaTime;
				}
				scale *= 0.9f;
				indicatorPlanes[i].transform.localScale = scale;
				indicatorPlanes[i].transform.position = pos;
			}
		}
		else
		{
			if (launchDelayTime != float.MaxValue)
			{
				launchDelayTime -= directorScript.pausePanelScript.GetDeltaTime();
			}
			
			// Launch happens once; launchDelayTime then becomes float.MaxValue, which stops the
			// countdown and marks the kernel as launched.
			if (launchDelayTime < 0)
			{
				rigidbody.isKinematic = false;
				rigidbody.velocity = launchVel;
				angVel = launchAngVel/5.0f;
				launchDelayTime = float.MaxValue;
			}
		}
		
		// Spin decays by 1% each frame; after 100 frames about 37% remains (0.99^100).
		angVel -= angVel*0.01f;
		// Scaling by Time.timeScale slows the spin during slow motion.
		Quaternion spinStep = Quaternion.Euler(angVel*Time.timeScale);
		
		burntKernel.transform.localRotation *= spinStep;
		kernel.transform.localRotation *= spinStep;
		
		// Starts that tutorial once a launched regular kernel's upward speed falls below a third
		// of its launch speed.
		if (directorScript.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.Show2KernelsAnd1BurntTutorial && !isBurnt &&
			rigidbody.velocity.y < launchVel.y/3 && launchDelayTime == float.MaxValue)
			directorScript.kernelLauncherScript.StartTwoKernelsAnd1BurntTutorial();
		
		// Starts that tutorial once a launched regular kernel is falling and the game isn't
		// paused.
		if (directorScript.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.ShowComboTutorial && !isBurnt
			&& rigidbody.velocity.y < 0 && launchDelayTime == float.MaxValue && directorScript.pausePanelScript.GetTimeScale() > 0)
			directorScript.kernelLauncherScript.StartComboTutorial();
		
		if (isBurnt && lase)
		{
			float timePassed = (directorScript.pausePanelScript.GetTime() - startTime);
			// param runs from 0 at 0.75 s to 1 at 0.9 s; at 0.825 s it is 0.5, which gives
			// origScale times 2 times 0.5, the original size.
			float param = (timePassed-LaserPowerupStartLaseTime)/(LaserPowerupBurntTransformTime-LaserPowerupStartLaseTime);
			// Burnt popcorn animation has completed
			if (timePassed > LaserPowerupBurntTransformTime)
			{
				if (RemoveLaserLine())
				{
					GameObject shakeCoin = directorScript.kernelLauncherScript.shakeCoinPool.GetObject();
					shakeCoin.transform.position = transform.position;
					shakeCoin.GetComponent<ShakeCoinScript>().Reset();
					SpawnLaserHalo();
					RemoveSelf();
				}
				else
				{
					// With no beam to remove, the timing restarts, so the sequence repeats from
					// the beam phase.
					startTime = directorScript.pausePanelScript.GetTime();
				}
			}
			// Scale the kernel while it is being lased
			else if (timePassed > LaserPowerupStartLaseTime)
			{
				transform.localScale = (origScale*BurntPopcornLaseScale)*param;
			}
			// Otherwise spawn the laser line towards the burnt kernel
			else
			{
				SpawnLaserLine();
			}
			UpdateLaserLine();
		}
		
		// The launch check stops kernels that are still waiting to launch from being removed.
		if (directorScript.IsOutsideGameplayArea(transform.position, rigidbody.velocity) && launchDelayTime == float.MaxValue)
		{	
			// Be sure to break the queue if the popcorn is outside the gameplay area
			if (queueAddedTo != null)
			{
				directorScript.BreakQueue(queueAddedTo, this);
			}
			
			RemoveSelf();
		}
	}
}

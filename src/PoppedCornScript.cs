/*
 * Controls one popped kernel: extra gravity each frame, a one-time butter upgrade, and an optional
 * curved flight to the score star that awards points on arrival. Instances come from the kernel
 * launcher's pool; Reset restores the plain look for reuse, and RemoveSelf hands the object back
 * once it leaves the play area. After SetFlyingPoints gives it a path, Update follows the path
 * instead of checking bounds, and on arrival it adds the points and destroys the object rather
 * than returning it to the pool.
 */
using UnityEngine;

public class PoppedCornScript : MonoBehaviour {

	private float AddedGravity = 10.0f;
	
	public Vector3 shadowPlaneScale;
	
	public float FlyToScoreSpeed;
	private GameObject shadowPlane;
	
	public bool isFlyingPopcorn;
	public int flyingPoints;
	
	public float TrailRendererTime;
	
	DirectorScript directorScript;
	
	private ParticleSystem butterParticles;
	private bool buttered = false;
	
	PolynomialPath path = null;
	
	
	
	// Use this for initialization
	void Awake () {
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
		Reset();
	}
	
	public void Reset()
	{
		buttered = false;
		
		this.renderer.material.color = Color.white;
		this.renderer.material.mainTexture = directorScript.popcornTexture;
	}
	
	public void SetFlyingPoints(int pointsIn, bool onlyDeflectDown = false)
	{
		flyingPoints = pointsIn;
		
		Camera nguiCamera = directorScript.nguiCamera.camera;
		// Converts the star sprite's position from the NGUI camera into viewport space. Setting z
		// to 1 then places the target one unit in front of the popcorn camera, so the flight
		// target lies in the popcorn's own world space.
		Vector3 viewportPos = nguiCamera.WorldToViewportPoint(directorScript.scorePanelScript.GetStarSpritePosition());
		
		viewportPos.z = 1.0f;
		
		Vector3 target = directorScript.popcornCamera.ViewportToWorldPoint(viewportPos);
		
		path = PolynomialPath.CurveFlyToTarget(target, this.transform.position, FlyToScoreSpeed, directorScript.pausePanelScript.GetTime(), directorScript.popcornCamera, onlyDeflectDown);
		
		this.GetComponent<TrailRenderer>().time = TrailRendererTime;
	}
	
	public void Butter()
	{
		// The flag ensures a kernel is buttered, scored and counted toward the achievement only
		// once; Reset clears it.
		if(!buttered)
		{
			this.renderer.material.color = new Color(1, 0.9f, 0, 1);
			this.renderer.material.mainTexture = directorScript.butterTexture;
			
			GameObject butterEffect = directorScript.butterParticlePool.GetObject();
			butterEffect.transform.position = this.transform.position;
			
			ParticleSystem particles = butterEffect.transform.GetChild(0).GetComponent<ParticleSystem>();
			particles.Play();
			
			buttered = true;
			
			GameObject plusOnePanel = directorScript.PlusOneScorePointsPanelPool.GetObject();
			directorScript.SpawnScoreItem(plusOnePanel, 1, this.transform.localPosition, 0, 0);
			
			// Kicks the kernel upward with a random sideways push between -100 and 100.
			float sidewaysForce = Random.Range(-100.0f, 100.0f);
			
			rigidbody.AddForce(new Vector3(sidewaysForce, 1000, 0));
			
			directorScript.AddButterSplash(this.transform.position);
			
			PreformButterBlasterAchievementTracking(1);
		}
	}
	
	void PreformButterBlasterAchievementTracking(int numAdditionalPopcornsButtered)
	{
		// handle achievement for buttering popcorn
		int totalButteredPopcorns = EncryptedPlayerPrefs.GetInt("TotalPopcornsButtered", 0);
		// Progress is reported as a percentage of 300. For example, 150 stored plus 1 gives 151,
		// which is reported as 50 after the int cast.
		totalButteredPopcorns += numAdditionalPopcornsButtered;
		
		// have to buttered 300 popcorn total
		GameCenterManagerScript.instance.ReportAchievement(GameCenterManagerScript.Achievements.BUTTER_BLASTER, (int)(totalButteredPopcorns / 300.0f * 100));
		
		// now update the map
		EncryptedPlayerPrefs.SetInt("TotalPopcornsButtered", totalButteredPopcorns);
	}
	
	public bool IsButtered()
	{
		return buttered;
	}
	
	public void RemoveSelf()
	{
		directorScript.kernelLauncherScript.popcornPool.ReturnObject(this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		
		// While the launcher is transitioning to the butter tutorial, a falling kernel (negative
		// vertical velocity) starts that tutorial. This check runs on every frame the condition
		// holds.
		if(rigidbody.velocity.y < 0.0f && directorScript.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.TransitioningToButterTutorial)
		{
			directorScript.kernelLauncherScript.StartButterTutorial();
		}
		
		// Extra downward pull on top of normal physics gravity, scaled by mass: an impulse for this
		// frame's time, so it is the same at any frame rate.
		rigidbody.AddForce(new Vector3(0, -rigidbody.mass * AddedGravity, 0) * Time.deltaTime, ForceMode.Impulse);
		
		if(path != null)
		{
			bool isDone;
			
			// While a path exists, it sets the position directly each frame and overrides where
			// physics would put the kernel.
			Vector3 pathPosition = path.AnimateAlongPath(out isDone);
			
			if(isDone)
			{
				path = null;
				
				directorScript.scorePanelScript.AddPoints(flyingPoints);
				directorScript.scorePanelScript.PlayMedalAnimation();
				
				directorScript.scorePanelScript.DisplayPlusPointsLabel(flyingPoints);

				Destroy(this.gameObject);
			}
			else
			{
				this.transform.position = pathPosition;
			}
		}
		else
		{
			if(directorScript.IsOutsideGameplayArea(this.transform.position, rigidbody.velocity))
			{
				RemoveSelf();
			}
		}
		
	}
}

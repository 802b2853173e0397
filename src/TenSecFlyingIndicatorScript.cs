/*
 * Moves a marker to a target: Awake attaches particles offset 0.2 along z, FlyToLocation starts a
 * curved path, and Update follows it. On arrival, the marker spawns a burst effect, adds ten
 * seconds to the game timer through the kernel launcher, and destroys itself.
 */
using UnityEngine;

public class TenSecFlyingIndicatorScript : MonoBehaviour 
{
	public float MoveSpeed;
	DirectorScript director;
	PolynomialPath path;
	
	void Awake()
	{
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		
		GameObject particlesToCreate = (GameObject) Instantiate(director.KernelAddToQueueParticles, this.transform.position - new Vector3(0, 0, -0.2f), Quaternion.identity);
		particlesToCreate.transform.parent = this.transform;
	}
	
	public void FlyToLocation(Vector3 target)
	{
		path = PolynomialPath.CurveFlyToTarget(target, this.transform.position, MoveSpeed, director.pausePanelScript.GetTime(), director.popcornCamera);
	}
	
	void Update()
	{
		if(path != null)
		{
			bool isDone;
			
			Vector3 pos = path.AnimateAlongPath(out isDone);
			
			this.transform.position = pos;
			
			if(isDone)
			{
				Object.Instantiate(Resources.Load("Prefabs/Particles/FX Connect Corn"), this.transform.position - new Vector3(0, 0, -0.2f), Quaternion.identity);
				
				director.kernelLauncherScript.AddSecondsToGameTimer(10);
				
				Destroy(this.gameObject);
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// Pooled bonus coin. A tap or the magnet flies it to the on-screen coin counter, where it adds one
/// coin and goes back to the pool.
/// </summary>
public class ShakeCoinScript : MonoBehaviour 
{
	DirectorScript directorScript;
	public float shakeCoinTrailTime; 	// Its time until trail fully disappear
	public int NumShakeCoinSeconds; 	// This is how much you get when you shake a ShakeCoin
	public Vector3 initialAngularVelocity;
	Vector3 spawnPos;
	public float MagnetFallDist;
	public float ShakeCoinTutorialDist;	

	// Trail for when we move the shakeCoins around like if Magnet power ups
	public TrailRenderer tr;
	PolynomialPath path = null;

	public float MoveSpeed;
	public GameObject shakeCoin;

	// If it has been clicked, it will not be counted again
	bool clicked = false;

	// Use this for initialization
	void Start () 
	{
		directorScript = GameObject.Find ("Director").GetComponent<DirectorScript> ();

		Reset ();
	}

	/// <summary>
	/// spawnPos is taken here, so the magnet and tutorial fall distances are measured from where
	/// the coin was when Reset ran.
	/// </summary>
	public void Reset()
	{
		clicked = false;
		// A zero trail time hides the trail until the coin starts flying.
		tr.time = 0;
		rigidbody.velocity = Vector3.zero;
		spawnPos = transform.position;
	}

	public bool HasBeenClicked()
	{
		return clicked;
	}
	
	void OnMouseDown()
	{
		// clicked stops a coin from being counted twice, and taps while paused are ignored.
		if( !clicked  && !directorScript.pausePanelScript.isPaused() )
		{
			if( directorScript.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.TutorialFinished
				|| directorScript.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.ShowShakeCoinTutorial )
			{
		
				// Stop physics motion so the path alone moves the coin.
				rigidbody.velocity = Vector3.zero;

				// New Code to set into Path Motion
				Camera nguiCam = directorScript.nguiCamera.camera;
				// The counter sprite is in NGUI camera space, so it is mapped through viewport
				// coordinates to a point one unit in front of the game camera.
				Vector3 viewportPos = nguiCam.WorldToViewportPoint( directorScript.bonusCoinPanelScript.GetCoinSpriteOnScreenPosition() );

				viewportPos.z = 1.0f;  // set the depth of the target.
				
				Vector3 counterWorldPos = directorScript.popcornCamera.ViewportToWorldPoint( viewportPos );

				path = PolynomialPath.CurveFlyToTarget( counterWorldPos, transform.position, MoveSpeed, directorScript.pausePanelScript.GetTime (), directorScript.popcornCamera, false );
				tr.time = shakeCoinTrailTime;

				if( directorScript.settingsSfxButtonScript.sfxEnabled )
				{
					directorScript.sfxAudio.PlayOneShot( directorScript.shakeCoinSfx );
				}

				clicked = true;
			}
		}
	}

	public void RemoveSelf()
	{
		path = null;
		directorScript.kernelLauncherScript.shakeCoinPool.ReturnObject(this.gameObject);
	}

	// Update is called once per frame
	void Update () 
	{
		shakeCoin.transform.localRotation *= Quaternion.Euler( initialAngularVelocity * Time.timeScale  ); 

		// Without a rigidbody, the coin is treated as moving down for the area check.
		Vector3 velocity = rigidbody != null ? rigidbody.velocity : Vector3.down;
		if( directorScript.IsOutsideGameplayArea( transform.position, velocity ) )
		{
			RemoveSelf();
		}

		if( path != null )
		{
			bool done = false;
			Vector3 newPos = path.AnimateAlongPath( out done );
			if( done )
			{
				directorScript.bonusCoinPanelScript.AddCoin( 1 );
				directorScript.scorePanelScript.numCoinsCollected += 1;
				RemoveSelf();
				path = null;
			}
			else
			{
				transform.position = newPos;
			}
		}
		else
		{
			// With the magnet, collect the coin once it has fallen far enough
			if( directorScript.obtainedPowerupsScript.magnetPowerup != null )
			{
				// Fall distance is spawnPos.y minus the current y, e.g. spawned at 5 and now at 2
				// gives 3. OnMouseDown runs the same pause and tutorial checks as a tap.
				if( ( spawnPos.y - transform.position.y ) > MagnetFallDist )
				{
					OnMouseDown();
				}
			}

			// If transition Tutorial has not been displayed, then we will pause ourselves to show the ShakeCoin Tutorial
			if( directorScript.kernelLauncherScript.tutorialMode == KernelLauncherScript.TutorialMode.TransitioningToShakeCoinTutorial )
			{
				if( ( spawnPos.y - transform.position.y ) > ShakeCoinTutorialDist )
				{
					directorScript.kernelLauncherScript.StartShakeCoinTutorial();
				}
			}
		}
	}
}

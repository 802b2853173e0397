/*
 * Builds a grid of flower decals across the wall and animates it. Start reads the collider's
 * bounds and derives a cell size. On the lowest quality level it shows the alternate wall and
 * creates no flowers, and because every other method checks flowerTransforms for null, they then
 * do nothing. Otherwise it instantiates the flowers in staggered rows and calls UpdateSelf on a
 * repeating timer. UpdateSelf scrolls and wraps the flowers, applies wallFlowerScale and plays the
 * eased full turn started by RotateOnce; other methods swap textures, hide the grid for the
 * spiral, or spin it.
 */
using UnityEngine;

public class WallFlowerScript : MonoBehaviour {
	DirectorScript director;
	
	public GameObject flowerPrefab;
	public int xDivs;
	public int yDivs;
	public Texture[] textures;
	
	public WallSpiralOverlayScript spiral;
	Transform[] flowerTransforms;
	
	public float wallFlowerScale;
	
	public bool flowerIsFrenzyDecal;
	
	public float PerfectShotMultiplierRotSpeed;
	public float FrenzyFlowerRotSpeed;
	
	public float OnceRotationTime;
	/// <summary>
	/// The angle and time at which RotateOnce began; float.MaxValue for the time means no turn is
	/// running.
	/// </summary>
	float startRotation;
	float startRotationTime;
	
	bool wallpaperIsTranslating;
	public Vector2 wallpaperTranslationSpeed;
	public float updateRate;
	
	public GameObject[] walls;
	
	// Use this for initialization
	void Start () {
		director = GameObject.Find("Director").GetComponent<DirectorScript>();
		
		startRotationTime = float.MaxValue;
		
		// The bounds are captured once; the scrolling later wraps flowers against them.
		min = collider.bounds.min;
		max = collider.bounds.max;
		size = collider.bounds.size;
		// For example, a wall 10 units wide with xDivs 5 gives an xStep of 2.
		xStep = Mathf.Abs(max.x - min.x) / xDivs;
		yStep = Mathf.Abs(max.y - min.y) / yDivs;
		
		if(QualitySettings.GetQualityLevel() < 1){
			walls[0].SetActive(false);
			walls[1].SetActive(true);
		}else{
			walls[0].SetActive(true);
			walls[1].SetActive(false);
		
			flowerTransforms = new Transform[yDivs * xDivs];
			
			for(int y = 0; y < yDivs; y++){
				// Odd rows are shifted half a cell, so with an xStep of 2 row 1 starts 1 unit
				// further right.
				float xOffset = (y%2) * (xStep / 2f);
				for(int x = 0; x < xDivs; x++){
					Vector3 pos = min + new Vector3(xStep * x + xOffset, yStep * y, 0);
					GameObject flower = (GameObject)GameObject.Instantiate(flowerPrefab, pos, flowerPrefab.transform.localRotation);
					flower.transform.parent = transform;
					flower.transform.localScale = flowerPrefab.transform.localScale;
					// Stored row by row, so flower (x, y) sits at index y * xDivs + x.
					flowerTransforms[y * xDivs + x] = flower.transform;
				}
			}
			
			// UpdateSelf runs every updateRate seconds from the start, not every frame.
			InvokeRepeating("UpdateSelf", 0, updateRate);
			StartWallpaperTranslation();
		}
	}
	
	public void StartWallpaperTranslation(){
		if(flowerTransforms != null){
			wallpaperIsTranslating = true;
		}
	}
	
	public void EndWallpaperTranslation(){
		if(flowerTransforms != null){
			wallpaperIsTranslating = false;
		}
	}
	
	public void PreformWallpaperTranslation(Vector2 offset){
		if(flowerTransforms != null){
			// Each axis wraps at most once per call. With min.x 0 and size.x 10, a flower pushed
			// to x 10.5 comes back at 0.5.
			foreach(Transform fTrans in flowerTransforms){
				Vector3 pos = fTrans.position;
				pos += new Vector3(offset.x, offset.y, 0);
				if(pos.x > max.x){
					pos.x -= size.x;
				}
				if(pos.x < min.x){
					pos.x += size.x;
				}
				if(pos.y > max.y){
					pos.y -= size.y;
				}
				if(pos.y < min.y){
					pos.y += size.y;
				}
				
				fTrans.position = pos;
			}
		}
	}
	
	public void StartSlomotionWallpaper(){
		if(flowerTransforms != null){
			spiral.gameObject.SetActive(true);
			spiral.alpha = 1.0f;
			foreach(Transform fTrans in flowerTransforms){
				fTrans.gameObject.SetActive(false);
			}
		}
	}
	
	public void EndSlowmotionWallpaper(){
		if(flowerTransforms != null){
			spiral.alpha = 0.0f;
			director.wallColorOverlay.PlayMultiplierFlash();
			foreach(Transform fTrans in flowerTransforms){
				fTrans.gameObject.SetActive(true);
			}
		}
	}
	
	public void SwapInFrenzyDecals(bool swapInFrenzy){
		// This cant happen if the wallpaper is not on
		if(flowerTransforms != null){
			animation.Play("SwapInDecal");
			flowerIsFrenzyDecal = swapInFrenzy;
		}
	}
	
	public void SwapDecal(){
		if(flowerTransforms != null){
			foreach(Transform fTrans in flowerTransforms){
				// Texture index 1 is the frenzy decal and index 0 the normal one.
				fTrans.gameObject.renderer.material.mainTexture = textures[flowerIsFrenzyDecal ? 1 : 0];
			}
		}
	}
	
	public void RotateOnce(){
		if(flowerTransforms != null){
			startRotation = GetFlowerCurrentZRotation();
			startRotationTime = Time.time;
		}
	}
	
	public void ScaleUpOnce(){
		if(flowerTransforms != null){
			animation.Play();
		}
	}
	
	public void PreformPerfectShotMultiplierRotation(){
		if(flowerTransforms != null){
			float currentZRot = GetFlowerCurrentZRotation();
			// Subtracts PerfectShotMultiplierRotSpeed * Time.deltaTime degrees from the shared
			// angle on each call, so the flowers turn only while this keeps being called.
			SetAllFlowerRotations(currentZRot - PerfectShotMultiplierRotSpeed * Time.deltaTime);
		}
	}
	
	public void PreformFrenzyRotation(){
		if(flowerTransforms != null){
			float currentZRot = GetFlowerCurrentZRotation();
			SetAllFlowerRotations(currentZRot - FrenzyFlowerRotSpeed * Time.deltaTime);
		}
	}
	
	private float GetFlowerCurrentZRotation(){
		if(flowerTransforms != null){
			// The first flower stands for all of them, since SetAllFlowerRotations gives every
			// flower the same angle.
			return flowerTransforms[0].localRotation.eulerAngles.z;
		}
		return 1;
	}
	
	private void SetAllFlowerRotations(float zAngle){
		if(flowerTransforms != null){
			foreach(Transform fTrans in flowerTransforms){
				fTrans.localRotation = Quaternion.Euler(new Vector3(0, 0, zAngle));
			}
		}
	}
	
	private void SetAllFlowerScales(float scale){
		if(flowerTransforms != null){
			foreach(Transform fTrans in flowerTransforms){
				// The scale is relative to the prefab's own scale and is reapplied on every
				// UpdateSelf tick.
				fTrans.localScale = flowerPrefab.transform.localScale * scale;
			}
		}
	}
	
	void UpdateSelf(){
		if(wallpaperIsTranslating){
			PreformWallpaperTranslation(wallpaperTranslationSpeed * updateRate / Time.deltaTime);
		}
		SetAllFlowerScales(wallFlowerScale);
		
		// Before RotateOnce is called the start time is float.MaxValue, so this is hugely negative
		// and the turn below does not run.
		float rotPerc = (Time.time - startRotationTime) / OnceRotationTime;
		
		if(startRotationTime < Time.time && rotPerc <= 1.0f){
			
			rotPerc = Mathf.SmoothStep(0, 1, rotPerc);
			
			// SmoothStep eases the turn from startRotation down to startRotation - 360. Starting
			// at 30, the midpoint is 30 - 180 = -150, and the turn ends at -330, one full turn
			// later.
			float angle = (1 - rotPerc) * startRotation + rotPerc * (startRotation - 360);
			
			SetAllFlowerRotations(angle);
			
			
			if(rotPerc > 1.0f){
				startRotationTime = float.MaxValue;
			}
		}
	}
	
	Vector3 min, max, size;
	float xStep;
	float yStep;
}

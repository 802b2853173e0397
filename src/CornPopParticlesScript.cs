/*
 * Pooled burst effect: each Reset restarts the particle system with a random z spin, and Update
 * fades the triangle sprites, pushes them outward and returns the object to its pool after
 * liveTime seconds.
 */
using UnityEngine;

public class CornPopParticlesScript : MonoBehaviour {

	public Transform[] triangleTransforms;
	private Vector3[] initialPositons;
	
	public float liveTime;
	private float timeLived;
	
	private GameObjectPool poolToReturnTo;
	
	public float distanceToMove = 2;
	private float origDistanceToMove = 2;
	private float MoveUpdateRate = 0.05f;
	
	private float localTime;
	
	private Color startCol;
	
	void Awake() {
		initialPositons = new Vector3[triangleTransforms.Length];
		for(int i = 0; i < triangleTransforms.Length; i++) {
			Vector3 locPos = triangleTransforms[i].localPosition;
			// Only the direction of each triangle's authored position is kept, at length 0.2, as
			// the base offset it grows from.
			initialPositons[i] = locPos.normalized*0.2f;
		}
		
		startCol = triangleTransforms[0].renderer.material.GetColor("_TintColor");
	}
	
	public void Reset (GameObjectPool poolToReturnToIn) {
		
		distanceToMove = origDistanceToMove;
		
		timeLived = 0;
		
		localTime = 0;
		
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, Random.Range(-180, 180)));
		
		poolToReturnTo = poolToReturnToIn;
		particleSystem.Play();
	}
	
	// Update is called once per frame
	void Update () {
		
		timeLived += Time.deltaTime;
		if(timeLived > liveTime) {
			particleSystem.Stop();
			poolToReturnTo.ReturnObject(gameObject);
		}
		
		localTime += Time.deltaTime;
		
		// Alpha falls by 2 per second, reaching 0 at localTime 0.5.
		startCol.a = 1-(localTime*2);
		for(int i = 0; i < triangleTransforms.Length; i++) {
			triangleTransforms[i].gameObject.renderer.material.SetColor("_TintColor", startCol);
				
				if(localTime < 3) {
					// The offset scales by 1 + sqrt(localTime*distanceToMove); with distance 2 at
					// 0.5 s that factor is 2, so a 0.2 offset becomes 0.4.
					triangleTransforms[i].localPosition = initialPositons[i] + (initialPositons[i]*Mathf.Sqrt(localTime*distanceToMove));
				}
		}
	}
}

using UnityEngine;

// A "+N" label that rises and fades, then goes back to the Director's plus-one pool (or is
// destroyed when it was not taken from it).
public class ScorePlusPointsLabelScript : MonoBehaviour {
	public UILabel label;
	public float lifeTime = 1.0f;
	public float riseSpeed = 50.0f;
	
	float timeLeft;
	
	public void SetPoints(int points)
	{
		label.text = "+" + points;
		label.alpha = 1;
		timeLeft = lifeTime;
	}
	
	void Update()
	{
		timeLeft -= Time.deltaTime;
		transform.localPosition += Vector3.up * riseSpeed * Time.deltaTime;
		label.alpha = Mathf.Clamp01(timeLeft / lifeTime);
		if(timeLeft <= 0)
			Finished();
	}
	
	protected virtual void Finished()
	{
		GameObjectPool pool = DirectorScript.instance.PlusOneScorePointsPanelPool;
		if(pool.activeObjects.Contains(gameObject))
			pool.ReturnObject(gameObject);
		else
			Destroy(gameObject);
	}
}

using UnityEngine;

// The slow-motion spiral over the wall: spins, fades toward alpha and hides once faded out.
public class WallSpiralOverlayScript : MonoBehaviour {
	public float alpha;
	public float fadeSpeed = 2.0f;
	public float rotationSpeed = 90.0f;
	
	void Update()
	{
		Color color = renderer.material.color;
		float step = fadeSpeed * Time.deltaTime;
		color.a = color.a < alpha ? Mathf.Min(alpha, color.a + step) : Mathf.Max(alpha, color.a - step);
		renderer.material.color = color;
		transform.Rotate(new Vector3(0, 0, rotationSpeed * Time.deltaTime));
		if(alpha <= 0 && color.a <= 0)
		{
			gameObject.SetActive(false);
		}
	}
}

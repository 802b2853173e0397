/*
 * Switches itself on to play a flash-in or flash-out animation and off again once it stops;
 * flashing out also restores Time.timeScale to 1 and counts one slow motion.
 */
using UnityEngine;

public class CameraFlashScript : MonoBehaviour 
{
	private DirectorScript directorScript;
	
	void Start () 
	{
		directorScript = GameObject.Find("Director").GetComponent<DirectorScript>();
	}
	
	public void CameraFlashIn()
	{
		gameObject.SetActive(true);
		animation.Play();
	}
	
	public void CameraFlashOut()
	{
		gameObject.SetActive(true);
		animation.Play("CameraFlashOutAnim");
		Time.timeScale = 1;
		directorScript.scorePanelScript.numSlowmotions++;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!animation.isPlaying)
			gameObject.SetActive(false);
	}
}

/*
 * Fades a panel's widgets in or out using the pause panel's scaled delta time, deactivates the
 * object once fully faded out, and calls a one-shot callback with true once fully faded in.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class ContactingAppStorePanelScript : MonoBehaviour {
	
	public UIPanel panel;
	
	public float alpha;
	public float appearTime;
	
	public float appearingTime;
	
	public float sign;
	
	public DirectorScript director;
	
	public Action<bool> fullyFadedInCallback;
	
	// Use this for initialization
	void Start () {
	}

	public void PurchaseFailedHandler(string strIn) {
		// kill UI, maybe message, return to normal.
		Debug.Log("Purchase failed: " + strIn);
		ShowSelf(false, null);
	}
	
	public void ShowSelf(bool show, Action<bool> fullyFadedInCallbackIn) {
		this.gameObject.SetActive(true);
		if(show) {	
			sign = 1;
			appearingTime = 0;
			fullyFadedInCallback += fullyFadedInCallbackIn;
		}
		else {
			sign = -1;
			appearingTime = appearTime;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
				// sign makes appearingTime climb toward appearTime when showing and fall from it
				// when hiding; SmoothStep clamps the ratio, so any overshoot just holds alpha at 0
				// or 0.8.
				appearingTime += director.pausePanelScript.GetDeltaTime() * sign;
		
		float panelAlpha = Mathf.SmoothStep (0, 0.8f, appearingTime / appearTime);
		foreach (UIWidget widget in panel.widgets) {
			widget.alpha = panelAlpha;
		}
		
		if (panelAlpha <= 0) {
			this.gameObject.SetActive (false);
		}
		
		if(panelAlpha >= 0.8) {
			if(fullyFadedInCallback != null) {
				fullyFadedInCallback(true);
			}
			// Cleared after firing so it runs once per show, even though alpha stays at 0.8 on
			// later frames.
			fullyFadedInCallback = null;
		}
	}
}

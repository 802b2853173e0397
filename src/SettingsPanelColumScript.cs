using UnityEngine;

public class SettingsPanelColumScript : MonoBehaviour {
	
	// Called by ShopPanelScript each time the settings panel scrolls in.
	public virtual void BeingShown()
	{
	}
}

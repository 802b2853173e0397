/*
 * Closes the shop panel on click, with no shop type selected.
 */
using UnityEngine;

public class ShopCloseButtonScript : MonoBehaviour {
	public ShopPanelScript shopPanelScript;
	
	void OnClick()
	{
		shopPanelScript.OpenShop(false, ShopPanelScript.ShopType.NONE);
	}
}

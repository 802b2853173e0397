using UnityEngine;

// A menu button that opens its shop panel (coins, upgrades, power-ups or settings) after the press
// animation; the shop's close button clears MenuButtonOpening.
public class ShopMenuButtonScript : MenuButtonScript {
	public ShopPanelScript shopPanelScript;
	public ShopPanelScript.ShopType shopType;
	
	void OnClick()
	{
		AnimatePress();
	}
	
	protected override void AnimationFinished()
	{
		shopPanelScript.OpenShop(true, shopType);
	}
}

/*
 * Drives a slide-down shop panel and its Google Play in-app billing hookup. Awake starts billing
 * and subscribes the handlers. Once billing is supported, the SKUs of the row scripts are queried,
 * and returned product details and purchases are sent to the rows whose SKU matches. OpenShop
 * picks one of four scroll panels and plays the bar animation forward or backward.
 * EnableScrollPanel springs the chosen panel in or out, depending on the shared closing flag.
 * Update finishes a close by hiding the shop, showing the banner ad and offering free coins when
 * the player is short.
 */
using UnityEngine;
using System.Xml.Serialization;

public class ShopPanelScript : MonoBehaviour 
{
	/// <summary>
	/// Set by OpenShop and read by EnableScrollPanel and Update to tell an opening shop from a
	/// closing one.
	/// </summary>
	bool closing = false;
	
	public enum ShopType
	{
		COINS = 0,
		UPGRADE,
		POWERUPS,
		SETTINGS,
		NONE,
	}

	public UISprite shopTitleSprite;

	public GameObject coinDisplay;
	
	public string coinPurchaseTitleSpriteName;
	public UIPanel coinPurchaseScrollPanel;
	public SpringPanel coinPurchaseScrollPanelSp;

	public string upgradePurchaseTitleSpriteName;
	public UIPanel upgradePurchaseScrollPanel;
	public SpringPanel upgradePurchaseScrollPanelSp;
	
	public string powerupTitleSpriteName;
	public UIPanel powerupScrollPanel;
	public SpringPanel powerupScrollPanelSp;
	
	public string settingsTitleSpriteName;
	public UIPanel settingsScrollPanel;
	public SpringPanel settingsScrollPanelSp;
	
	public UIPanel scrollPanel;
	public SpringPanel scrollPanelSp;
	
	public SettingsPanelColumScript[] settingsPanelColumnScripts;
	public ShopPanelRowScript[] shopPanelRowScripts;
	
	public ContactingAppStorePanelScript contactingAppStorePanelScript;
	
	public GameObject bar;
	
	public DirectorScript director;
	public UIPanel backgroundPanel;
	
	
	
	public bool productListRecieved = false;
	
	void Awake () 
	{
		//initializes AppStore inventory setup with the public IAP API key
		GoogleIAB.init( "YOUR_GOOGLE_PLAY_PUBLIC_KEY" );
		// Billing support triggers the product query through ShopLoginSucceded, so the handlers
		// must be attached here before any event arrives.
		GoogleIABManager.billingSupportedEvent += ShopLoginSucceded;
		GoogleIABManager.purchaseSucceededEvent += PurchaseSuccessfulHandler;
		GoogleIABManager.purchaseFailedEvent += PurchaseFailedHandler;
		GoogleIABManager.queryInventoryFailedEvent += InventoryQueryFailedHandler;
		GoogleIABManager.queryInventorySucceededEvent += InventoryQuerySuccededHandler;

	}
	
	/// <summary>
	/// Makes two passes: the first counts rows with a non-empty SKU so the array is sized exactly,
	/// and the second fills it in row order. Rows with an empty SKU are left out, so three rows
	/// with one empty SKU give a two-element array.
	/// </summary>
	public string[] GetProductIds()
	{
		
		int numPurchasableIds = 0;	
		
		foreach(ShopPanelRowScript spr in shopPanelRowScripts)
		{
			if(spr.googleProductSku != string.Empty)
			numPurchasableIds++;
		}
		string[] purchasableProductIds = new string[numPurchasableIds];
		
		int j = 0;
		foreach(ShopPanelRowScript spr in shopPanelRowScripts)
		{
			if(spr.googleProductSku != string.Empty)
			purchasableProductIds[j++] = spr.googleProductSku;
		}
		return purchasableProductIds;
	}
	
	// Use this for initialization
	void Start () 
	{
		if(director == null)
			director = GameObject.Find("Director").GetComponent<DirectorScript>();
	
		Vector2 effectiveNGUIScreenSize = director.GetEffectiveNGUIScreenSize();
		Vector2 backgroundPanelSize = this.transform.FindChild("ShopBackground").localScale;

		// The shop is scaled so its background spans half the effective screen width: a 1280 width
		// and a 320 background give scaleX = 2.
		float scaleX = ((effectiveNGUIScreenSize.x / 2)/backgroundPanelSize.x);
		
		this.transform.localScale *= scaleX;
		
		// The open y drops the panel by half the bar's height plus 300, scaled. With bar height
		// 200, scaleX 2 and screen height 720, that is 360 - (100 + 300) * 2 = -440.
		float barHeight = (bar.transform.localScale.y / 2.0f + 300.0f) * scaleX;
		float thisOpenY = effectiveNGUIScreenSize.y/2 - barHeight;
		this.transform.localPosition += new Vector3(0, thisOpenY, 0);
	}
	
	public void OpenShop(bool open, ShopPanelScript.ShopType shopType)
	{
		this.gameObject.SetActive(true);
		
		if(open)
		{
			animation["ShopBarAnimation"].speed = 1;
			animation.Play();
			closing = false;
			
			// With NONE, all panels are left as they are and scrollPanel keeps its previous value.
			if(shopType != ShopType.NONE)
			{
				coinPurchaseScrollPanel.gameObject.SetActive(false);
				upgradePurchaseScrollPanel.gameObject.SetActive(false);
				powerupScrollPanel.gameObject.SetActive(false);
				settingsScrollPanel.gameObject.SetActive(false);
				coinDisplay.SetActive(false);
			}
			
			if(shopType == ShopType.COINS)
			{
				coinDisplay.gameObject.SetActive(true);
				coinPurchaseScrollPanel.gameObject.SetActive(true);
				scrollPanel = coinPurchaseScrollPanel;
				scrollPanelSp = coinPurchaseScrollPanelSp;
				shopTitleSprite.spriteName = coinPurchaseTitleSpriteName;
				
				
			}
			else if(shopType == ShopType.UPGRADE)
			{
				
				upgradePurchaseScrollPanel.gameObject.SetActive(true);
				scrollPanel = upgradePurchaseScrollPanel;
				scrollPanelSp = upgradePurchaseScrollPanelSp;
				shopTitleSprite.spriteName = upgradePurchaseTitleSpriteName;
			}
			else if (shopType == ShopType.POWERUPS)
			{
				powerupScrollPanel.gameObject.SetActive(true);
				scrollPanel = powerupScrollPanel;
				scrollPanelSp = powerupScrollPanelSp;
				shopTitleSprite.spriteName = powerupTitleSpriteName;
			}
			else if (shopType == ShopType.SETTINGS)
			{
				settingsScrollPanel.gameObject.SetActive(true);
				scrollPanel = settingsScrollPanel;
				scrollPanelSp = settingsScrollPanelSp;
				shopTitleSprite.spriteName = settingsTitleSpriteName;
			}
		}
		else
		{
			// Closing plays the bar animation backwards from its last frame. Update then sees the
			// animation stop while closing is true and deactivates the shop.
			director.MenuButtonOpening = false;
			animation["ShopBarAnimation"].speed = -1;
			animation.Play();
			animation["ShopBarAnimation"].time = animation["ShopBarAnimation"].length;
			closing = true;
			director.mainCameraScript.EnableSceneObjects(true);
		}
	}	
	
	private void ShopLoginSucceded()
	{
		// Only SKUs that rows can sell are queried.
		string[] purchasableProductIds = GetProductIds();
		GoogleIAB.queryInventory( purchasableProductIds );
	}
	
	private void PurchaseSuccessfulHandler( GooglePurchase purchase )
	{
		foreach(ShopPanelRowScript spr in shopPanelRowScripts)
		{
			// Each matching row is notified, so rows sharing a SKU all get the purchase.
			if(purchase.productId.CompareTo(spr.googleProductSku) == 0)
			{
				spr.PurchaseSuccessfulHandler(purchase);
			}
		}
	}
	
	private void PurchaseFailedHandler( string reason )
	{
		Debug.Log( "Purchase Failed" + reason + "Continue" );
		// A failed purchase or product query hides the app-store contact panel and does nothing
		// more.
		contactingAppStorePanelScript.ShowSelf(false, null);
	}
	
	private void InventoryQueryFailedHandler( string reason )
	{
		Debug.Log( "Product List Request Error" + reason + "Continue" );
		contactingAppStorePanelScript.ShowSelf(false, null);
	}
	

	
	
	private void InventoryQuerySuccededHandler(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> skus)
	{
		productListRecieved = true;
		Debug.Log( "Recieved Store product list" );
		
		
		foreach(GooglePurchase purItem in purchases)
		{
		}
		
				
		// Each SKU returned by the store is matched against every row, and a match gets the
		// store's product details and is then refreshed.
		foreach(GoogleSkuInfo skuItem in skus)
		{
			foreach(ShopPanelRowScript spr in shopPanelRowScripts)
			{
				if(skuItem.productId.CompareTo(spr.googleProductSku) == 0)
				{
					spr.InitWithStoreKitProduct(skuItem);
					spr.BeingShown();
				}
			}			
		}
	}
	
	public void EnableScrollPanel()
	{
		if(!closing)
		{
			// The panel is first moved 3000 units down, clip and transform together, so the spring
			// enabled below slides it up into place.
			Vector4 clipRange = scrollPanel.clipRange;
			clipRange.y = 3000;
			scrollPanel.clipRange = clipRange;
			scrollPanel.transform.localPosition = new Vector3(0 , -3000 , 0);
			
			// The settings layout is chosen by the GameObject name, not by the ShopType.
			if(this.gameObject.name.CompareTo("SettingsPanel") == 0)
			{
				scrollPanelSp.target.y = -100;
				//get all the panels to init themselves
				foreach(SettingsPanelColumScript script in settingsPanelColumnScripts)
				{
					script.BeingShown();
				}
				
			}
			else 
			{
				clipRange = scrollPanel.clipRange;
				float screenHeight = director.GetEffectiveNGUIScreenSize().y;
				float barHeight = bar.transform.localScale.y;
				// Clip height is the screen height minus the bar, in the shop's local units: (720
				// - 120) / 2 = 300 with a local scale of 2.
				clipRange.w = screenHeight - barHeight;
				clipRange.w /= transform.localScale.y;				
				scrollPanel.clipRange = clipRange;

				
				
				// The spring target is half the clip height minus half the bar, in local units.
				// For the numbers above that is (150 * 2 - 60) / 2 = 120.
				scrollPanelSp.target.y = ((clipRange.w/2)*transform.localScale.y - (barHeight/2))/transform.localScale.y;
				
				Vector3 scrollParentPos =scrollPanel.transform.parent.transform.position;
				// The parent is lowered in world space by half the bar's world height so the list
				// begins under the bar.
				scrollParentPos.y = (-(bar.transform.lossyScale.y/2.0f));
				scrollPanel.transform.parent.transform.position = scrollParentPos;
				
				
				//get all the panels to init themselves
				foreach(ShopPanelRowScript script in shopPanelRowScripts)
				{
					script.BeingShown();
				}
				
			}
			
			// Scene objects are turned off while a shop list is up, and closing the shop turns
			// them back on.
			director.mainCameraScript.EnableSceneObjects(false);
			
			scrollPanelSp.enabled = true;
		}
		else
		{
			
			// While closing, the clip and spring target are sent 3000 units down so the list
			// slides away.
			Vector4 clipRange = scrollPanel.clipRange;
			clipRange.y = -3000;
			scrollPanel.clipRange = clipRange;
			scrollPanelSp.target.y = -3000;
			scrollPanelSp.enabled = true;
		}
		
	
	
	}
	
	public void DisableScrollPanel()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(animation.isPlaying == false && closing == true)
		{	
			this.gameObject.SetActive(false);
			
			director.ShowAdMobBanner(true);
			
			// After the close, if the player has fewer coins than a bonus spin needs, the
			// free-coins popup opens and its OK button shows the offer wall.
			if(DirectorScript.instance.bonusCoinPanelScript.GetNumCoins() < DirectorScript.instance.bonusCoinPanelScript.NumCoinsRequiredForBonusSpin())
			{
				director.popupPanelScript.ShowPopup("Free Coins",
	                                                "You are running low on coins. Would you like to earn some free coins?", 
	                                                "Earn Coins", 
	                                                "No", 
	                                                PopupPanelScript.freeCoinsAcceptedCallback );
				
			
			}
		}
	}
	

}

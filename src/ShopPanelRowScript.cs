using UnityEngine;

// One product of the shop: shown once the store has answered for its SKU; a tap asks the store to
// buy it, and a successful purchase grants its coins (numCoins > 0) or its upgrade.
public class ShopPanelRowScript : MonoBehaviour {
	public string googleProductSku;
	public int numCoins;
	public DirectorScript.UPGRADES upgrade;
	
	public UILabel titleLabel;
	public UILabel priceLabel;
	public ContactingAppStorePanelScript contactingAppStorePanelScript;
	
	GoogleSkuInfo skuInfo;
	
	bool IsOwnedUpgrade()
	{
		return numCoins <= 0 && EncryptedPlayerPrefs.GetInt(upgrade.ToString(), 0) > 0;
	}
	
	public void InitWithStoreKitProduct(GoogleSkuInfo sku)
	{
		skuInfo = sku;
	}
	
	public void BeingShown()
	{
		gameObject.SetActive(skuInfo != null);
		if(skuInfo != null)
		{
			titleLabel.text = skuInfo.title;
			priceLabel.text = IsOwnedUpgrade() ? "PURCHASED" : skuInfo.price;
		}
	}
	
	void OnClick()
	{
		if(IsOwnedUpgrade())
			return;
		contactingAppStorePanelScript.ShowSelf(true, null);
		GoogleIAB.purchaseProduct(googleProductSku);
	}
	
	public void PurchaseSuccessfulHandler(GooglePurchase purchase)
	{
		contactingAppStorePanelScript.ShowSelf(false, null);
		if(numCoins > 0)
		{
			DirectorScript.instance.bonusCoinPanelScript.AddCoin(numCoins);
		}
		else
		{
			EncryptedPlayerPrefs.SetInt(upgrade.ToString(), 1);
			PlayerPrefs.Save();
		}
		BeingShown();
	}
}

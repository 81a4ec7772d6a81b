using UnityEngine;

/// <summary>
/// Real-money purchases through the app store's billing: unlock all balls and tracks, and all
/// levels. Nothing is unlocked unless the store reports the purchase.
/// </summary>
public class Unity_IAP : MonoBehaviour {

	public string Product_UnlockAll = "unlock_all";
	public string Product_AllLevels = "all_levels";

	public void BuyUnlockAll () {
		Billing.Purchase (Product_UnlockAll, OnPurchased_UnlockAll, OnPurchaseFailed);
	}

	public void BuyAllLevels () {
		Billing.Purchase (Product_AllLevels, OnPurchased_AllLevels, OnPurchaseFailed);
	}

	void OnPurchased_UnlockAll (string Product) {
		PlayerPrefs.SetInt ("Purchase_All_Balls", 1);
		PlayerPrefs.Save ();
		Store_Script Store = FindObjectOfType<Store_Script> ();
		if (Store) {
			Store.Unlock_All_Balls ();
		}
	}

	void OnPurchased_AllLevels (string Product) {
		PlayerPrefs.SetInt ("Purchase_All_Levels", 1);
		PlayerPrefs.Save ();
	}

	void OnPurchaseFailed (string Product, string Reason) {
		print ("Purchase of " + Product + " failed: " + Reason);
	}
}

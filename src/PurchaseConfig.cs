/*
 * Tracks store purchases: each consumable purchase adds 100 coins to the balance kept in
 * PlayerPrefs under "Coins", and the ads-removed flag follows the store's buy state for
 * "remove_ads". Awake subscribes both handlers and loads the current balance, and LateUpdate then
 * sets Ads_Removed on every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Store;

public class PurchaseConfig : MonoBehaviour
{
    public bool Ads_Removed;

    private int Purchase_Coins;

    private void Awake()
    {
        PurchaseManager.OnPurchaseNonConsumable += PurchaseManager_OnPurchaseNonConsumable;
        PurchaseManager.OnPurchaseConsumable += PurchaseManager_OnPurchaseConsumable;

        if (PlayerPrefs.HasKey("Coins"))
        {
            Purchase_Coins = PlayerPrefs.GetInt("Coins");
        }
        else
        {
            Purchase_Coins = 0;
        }
    }

    private void PurchaseManager_OnPurchaseConsumable(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
        // Each consumable adds 100 to the stored balance under the shared "Coins" key.
        Purchase_Coins = PlayerPrefs.GetInt("Coins") + 100;
        PlayerPrefs.SetInt("Coins", Purchase_Coins);
        PlayerPrefs.Save();
    }

    private void PurchaseManager_OnPurchaseNonConsumable(UnityEngine.Purchasing.PurchaseEventArgs args)
    {
        Ads_Removed = true;
    }

    private void LateUpdate()
    {
        // This runs every frame after updates, so any value set by the non-consumable handler is
        // replaced here by whatever CheckBuyState reports.
        if (PurchaseManager.CheckBuyState("remove_ads"))
        {
            Ads_Removed = true;
        }
        else
        {
            Ads_Removed = false;
        }
    }
}

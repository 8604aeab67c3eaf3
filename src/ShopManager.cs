/*
 * Runs the vehicle shop screen, where the player steps through vehicle prefabs, unlocks vehicles
 * with coins or selects unlocked ones, and can receive random coin gifts. OnGUI repeatedly reloads
 * the coin balance, finds the VehicleID in the scene, updates the lock image and status text, and
 * refreshes PurchaseStatus for that vehicle. SelectBuggy then acts on that cached status.
 * PlayerPrefs keeps each vehicle's unlock state as "Lock" or "Unlock" under its VehicleNameID, the
 * chosen index under "VehicleNumber" and the balance under "Coins".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    private MenuManager m_menu;
    private VehicleManager veh_manager;
    public GameObject LockIMG;
    public Text VehicleStatusTxt;
    public Text CoinsTxt;
    public Text GiftTxt;

    public GameObject GiftTextObj;
    private int ShopVehicleNumber;
    private int S_Coins;
    private string PurchaseStatus;
    private string VehiclePrefs;

    private AudioSource a_source;
    public AudioClip giftSnd;

    void Start()
    {
        a_source = GetComponent<AudioSource>();
        m_menu = GameObject.FindObjectOfType<MenuManager>();
        veh_manager = GameObject.FindObjectOfType<VehicleManager>();

        // Browsing starts from the last chosen vehicle index, or from 0 if none was saved.
        if (PlayerPrefs.HasKey("VehicleNumber"))
        {
            ShopVehicleNumber = PlayerPrefs.GetInt("VehicleNumber");
        }
        else
        {
            ShopVehicleNumber = 0;
        }
    }
    public void GiftSystem()
    {
        GiftTextObj.SetActive(true);
        // The integer upper bound is exclusive, so the roll is 0-3, one for each case.
        int GiftRate = Random.Range(0, 4);

        // Each case adds to S_Coins, which OnGUI reloads from PlayerPrefs, and saves at once. Two
        // of the four rolls give 5, so 5 coins comes up half the time.
        switch (GiftRate)
        {
            case 0:
                S_Coins += 5;
                GiftTxt.text = "+5 B";
                PlayerPrefs.SetInt("Coins", S_Coins);
                PlayerPrefs.Save();
                break;

            case 1:
                S_Coins += 10;
                GiftTxt.text = "+10 B";
                PlayerPrefs.SetInt("Coins", S_Coins);
                PlayerPrefs.Save();
                break;

            case 2:
                S_Coins += 15;
                GiftTxt.text = "+15 B";
                PlayerPrefs.SetInt("Coins", S_Coins);
                PlayerPrefs.Save();
                break;

            case 3:
                S_Coins += 5;
                GiftTxt.text = "+5 B";
                PlayerPrefs.SetInt("Coins", S_Coins);
                PlayerPrefs.Save();
                break;
        }

        a_source.PlayOneShot(giftSnd, 0.5f);
        StopAllCoroutines();
        StartCoroutine(GiftedDelay());
    }

    /// <summary>
    /// Hides the gift text 2 s after the latest gift; each gift stops the earlier timer.
    /// </summary>
    IEnumerator GiftedDelay()
    {
        yield return new WaitForSeconds(2f);
        GiftTextObj.SetActive(false);
    }

    /// <summary>
    /// Other strings leave the index unchanged. The index wraps at both ends of VehiclePrefabs:
    /// with 4 prefabs, Plus from 3 gives 0 and Minus from 0 gives 3. The preview vehicle is then
    /// respawned.
    /// </summary>
    public void NextVehicle(string direction)
    {
        if (direction == "Plus")
        {
            ShopVehicleNumber += 1;
        }

        if (direction == "Minus")
        {
            ShopVehicleNumber -= 1;
        }

        if (ShopVehicleNumber > veh_manager.VehiclePrefabs.Length - 1)
        {
            ShopVehicleNumber = 0;
        }

        if (ShopVehicleNumber < 0)
        {
            ShopVehicleNumber = veh_manager.VehiclePrefabs.Length - 1;
        }

        veh_manager.DestroyAndSpawnVehicle(ShopVehicleNumber);
    }

    /// <summary>
    /// This uses the PurchaseStatus last set by OnGUI for the shown vehicle. A locked vehicle is
    /// bought only if the balance covers its price; buying deducts the price, marks it unlocked,
    /// saves it as the chosen index and reports an achievement. An unlocked vehicle becomes the
    /// active one and is respawned. A purchase is not selected in the same call, because
    /// PurchaseStatus stays "Lock" until the next OnGUI pass.
    /// </summary>
    public void SelectBuggy()
    {
        VehicleID vehID = GameObject.FindObjectOfType<VehicleID>();

        if(PurchaseStatus == "Lock" && S_Coins >= vehID.VehiclePrice)
        {
            S_Coins -= vehID.VehiclePrice;
            PlayerPrefs.SetString(vehID.VehicleNameID, "Unlock");
            PlayerPrefs.SetInt("VehicleNumber", ShopVehicleNumber);
            PlayerPrefs.SetInt("Coins", S_Coins);
            PlayerPrefs.Save();

            GPSManager m_GPS = GameObject.FindObjectOfType<GPSManager>();
            m_GPS.GetTheAchiv("ACHIEVEMENT_ID_PLACEHOLDER");
        }

        if (PurchaseStatus == "Unlock")
        {
            veh_manager.whatIsVehicleNumber = ShopVehicleNumber;
            veh_manager.DestroyAndSpawnVehicle(ShopVehicleNumber);
            PlayerPrefs.SetInt("VehicleNumber", ShopVehicleNumber);
            PlayerPrefs.Save();
        }
    }

    void OnGUI()
    {
        if (PlayerPrefs.HasKey("Coins"))
        {
            S_Coins = PlayerPrefs.GetInt("Coins");
        }
        else
        {
            S_Coins = 0;
        }

        VehicleID vehID = GameObject.FindObjectOfType<VehicleID>();

        if(PurchaseStatus == "Lock")
        {
            LockIMG.SetActive(true);
            VehicleStatusTxt.text = "Unlock: " + vehID.VehiclePrice + "B";
        }

        if (PurchaseStatus == "Unlock")
        {
            LockIMG.SetActive(false);
            VehicleStatusTxt.text = "Select?";
        }

        // Checked after the Unlock case, so it replaces "Select?" with "Selected" when the shown
        // vehicle is the one already in use.
        if(PurchaseStatus == "Unlock" && veh_manager.whatIsVehicleNumber == ShopVehicleNumber)
        {
            LockIMG.SetActive(false);
            VehicleStatusTxt.text = "Selected";
        }

        // The status is read after the display checks above, so those checks use the value from
        // the previous OnGUI call. On the very first call PurchaseStatus is still null and neither
        // display branch runs.
        if (PlayerPrefs.HasKey(vehID.VehicleNameID))
        {
            PurchaseStatus = PlayerPrefs.GetString(vehID.VehicleNameID);
        }
        else
        {
            // With no saved entry, only the vehicle with this name ID counts as unlocked; every
            // other vehicle starts locked.
            if(vehID.VehicleNameID == "PUBGBuggyOrange")
            {
                PurchaseStatus = "Unlock";
            }
            else
            {
                PurchaseStatus = "Lock"; 
            }
        }

        CoinsTxt.text= S_Coins + " B";
    }

    /// <summary>
    /// Leaving the shop resets both the index and the preview to the vehicle in use, so browsing
    /// without selecting changes nothing.
    /// </summary>
    public void BackMenu()
    {
        ShopVehicleNumber = veh_manager.whatIsVehicleNumber;
        veh_manager.DestroyAndSpawnVehicle(veh_manager.whatIsVehicleNumber);
        m_menu.GameShop();
    }
}

using System;
using System.IO;
using UnityEngine;
using UnityEngine.Store;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes frame by frame, from empty PlayerPrefs and a new store session.
public class JobTests
{
    public JobTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "playerprefs-tests.txt"));
        PlayerPrefs.DeleteAll();
        PurchaseManager.Reset();
    }

    static Transform Vehicle => GameObject.FindGameObjectWithTag("Player").transform;

    // The vehicle's speed over the next frame.
    static float Speed()
    {
        float z = Vehicle.position.z;
        Host.Wait(Host.Step);
        return (Vehicle.position.z - z) / Host.Step;
    }

    [Fact]
    public void RaceWaitsThenStartsAt80AndSpeedsUpEvery3Seconds()
    {
        PlayerPrefs.SetFloat("forwardSpeed", 90);
        Host.Do("race");
        Host.Wait(0.44f);
        Assert.Equal(0, Speed());
        Host.Wait(0.1f);
        Assert.Equal(80, Speed(), 1);
        PlayerConfig player = Object.FindObjectOfType<PlayerConfig>();
        float points = player.pointsPerSecond;
        Host.Wait(3);
        Assert.Equal(82.5f, Speed(), 1);
        Assert.Equal(82.5f, PlayerPrefs.GetFloat("forwardSpeed"));
        Assert.Equal(points + 0.3f, player.pointsPerSecond, 3);
    }

    [Fact]
    public void GiftAddsTheCoinsItsTextShowsThenHidesTheText()
    {
        Host.Do("menu");
        ShopManager shop = Object.FindObjectOfType<ShopManager>();
        for (int i = 0; i < 60; i++)
        {
            int coins = PlayerPrefs.GetInt("Coins");
            Host.Do("gift");
            Assert.Equal(coins + int.Parse(shop.GiftTxt.text.Trim('+', 'B', ' ')), PlayerPrefs.GetInt("Coins"));
        }
        Assert.True(shop.GiftTextObj.activeSelf);
        Host.Wait(2);
        Assert.False(shop.GiftTextObj.activeSelf);
    }

    [Fact]
    public void PurchasesAddCoinsToTheStoredBalanceAndRemoveAdsOnlyOncePaid()
    {
        PlayerPrefs.SetInt("Coins", 50);
        Host.Do("menu");
        PurchaseConfig purchases = Object.FindObjectOfType<PurchaseConfig>();
        Host.Do("gift");
        int coins = PlayerPrefs.GetInt("Coins");
        PurchaseManager.CompletePurchase("coins_100", true);
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("Coins"));
        Assert.False(purchases.Ads_Removed);
        PurchaseManager.CompletePurchase("remove_ads", false);
        Host.Wait(Host.Step);
        Assert.True(purchases.Ads_Removed);
    }
}

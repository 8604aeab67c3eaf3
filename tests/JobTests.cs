/*
 * Drives the example host through xUnit facts that check the game's scripts frame by frame: each
 * test sends Host commands or waits, then reads objects, labels and PlayerPrefs values. Before
 * each test the constructor points PlayerPrefs at a temporary file and empties both the stored
 * values and the store. Parallel runs are turned off because the scene, PlayerPrefs and the store
 * are static state shared by every test. Speed measures the car over one extra frame, so each call
 * also advances the game by 0.02 s.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Store;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes frame by frame, from empty PlayerPrefs and a new store session.
public class JobTests
{
    public JobTests()
    {
        // xUnit builds a new instance for each test, so this runs before each one. DeleteAll
        // replaces the in-memory values, so nothing from the file or from an earlier test is read,
        // and the file is written only if Save is called.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "playerprefs-tests.txt"));
        PlayerPrefs.DeleteAll();
        PurchaseManager.Reset();
    }

    static Transform Vehicle => GameObject.FindGameObjectWithTag("Player").transform;
    static ShopManager Shop => Object.FindObjectOfType<ShopManager>();
    static string Shown => Object.FindObjectOfType<VehicleID>().VehicleNameID;
    /// <summary>
    /// Counts the children of the first active object carrying T, which is how tiles and obstacle
    /// groups are counted.
    /// </summary>
    static int Count<T>() where T : Component => Object.FindObjectOfType<T>().transform.childCount;

    // The vehicle's speed over the next frame.
    static float Speed()
    {
        // Runs one frame: a car moving at 80 units per second gains 1.6 in z, and 1.6 / 0.02 gives
        // back 80.
        float z = Vehicle.position.z;
        Host.Wait(Host.Step);
        return (Vehicle.position.z - z) / Host.Step;
    }

    [Fact]
    public void RaceWaitsThenStartsAt80AndSpeedsUpEvery3Seconds()
    {
        PlayerPrefs.SetFloat("forwardSpeed", 90);
        Host.Do("race");
        // After the race command's frame, 22 more and Speed's own frame, the car has not moved.
        // Five frames later it runs at 80, not the stored 90, since the run is not continued.
        Host.Wait(0.44f);
        Assert.Equal(0, Speed());
        Host.Wait(0.1f);
        Assert.Equal(80, Speed(), 1);
        PlayerConfig player = Object.FindObjectOfType<PlayerConfig>();
        float points = player.pointsPerSecond;
        // Three seconds later the speed has risen by 2.5 and been stored, and the score rate has
        // risen by 0.3.
        Host.Wait(3);
        Assert.Equal(82.5f, Speed(), 1);
        Assert.Equal(82.5f, PlayerPrefs.GetFloat("forwardSpeed"));
        Assert.Equal(points + 0.3f, player.pointsPerSecond, 3);
    }

    [Fact]
    public void GiftAddsTheCoinsItsTextShowsThenHidesTheText()
    {
        Host.Do("menu");
        ShopManager shop = Shop;
        for (int i = 0; i < 60; i++)
        {
            int coins = PlayerPrefs.GetInt("Coins");
            Host.Do("gift");
            // Trimming plus signs, B and spaces from the gift text leaves the number it shows,
            // which must equal what the coin balance gained.
            Assert.Equal(coins + int.Parse(shop.GiftTxt.text.Trim('+', 'B', ' ')), PlayerPrefs.GetInt("Coins"));
        }
        Assert.True(shop.GiftTextObj.activeSelf);
        Host.Wait(2);
        // Within 100 frames the gift text is hidden again.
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
        // A consumable purchase adds its 100 coins at once; the non-consumable one sets
        // Ads_Removed only after a frame has passed.
        PurchaseManager.CompletePurchase("coins_100", true);
        Assert.Equal(coins + 100, PlayerPrefs.GetInt("Coins"));
        Assert.False(purchases.Ads_Removed);
        PurchaseManager.CompletePurchase("remove_ads", false);
        Host.Wait(Host.Step);
        Assert.True(purchases.Ads_Removed);
    }

    [Fact]
    public void ContinuedRunStartsAtTheStoredSpeed()
    {
        PlayerPrefs.SetFloat("forwardSpeed", 90);
        Host.Do("race");
        // The flag is set after the race command's first frame; the run then starts at the stored
        // 90 instead of 80.
        Object.FindObjectOfType<PlayerConfig>()._gameIsContinued = true;
        Host.Wait(0.6f);
        Assert.Equal(90, Speed(), 1);
    }

    [Fact]
    public void LaneChangeMovesOneLaneAndTurnsTheWheelsFor03Seconds()
    {
        Host.Do("race");
        Host.Do("left");
        GameObject wheel = Vehicle.GetComponent<VehicleConfig>().LeftWheel;
        // Right after the turn, the left wheel's rotation has a negative y component. After 16
        // more frames it is straight again, and a second later the car sits at x 7.
        Assert.True(wheel.transform.rotation.y < 0);
        Host.Wait(0.32f);
        Assert.Equal(0, wheel.transform.rotation.y);
        Host.Wait(1);
        Assert.Equal(7, Vehicle.position.x, 1);
    }

    [Fact]
    public void LaneIndexStopsAt0And3AndNoLaneChangeAfterACrash()
    {
        Host.Do("race");
        // Right then left comes back to x 7. The test then expects three lefts, one right, a crash
        // and a left to end at x -6, so moves past the end lane and the move after the crash
        // change nothing.
        foreach (string move in new[] { "right", "left" }) Host.Do(move);
        Host.Wait(1);
        Assert.Equal(7, Vehicle.position.x, 1);
        foreach (string move in new[] { "left", "left", "left", "right", "crash", "left" }) Host.Do(move);
        Host.Wait(1);
        Assert.Equal(-6, Vehicle.position.x, 1);
    }

    [Fact]
    public void CoinAddsOneToStoredCoinsAndGoesAfterASecond()
    {
        PlayerPrefs.SetInt("Coins", 4);
        Host.Do("race");
        GameObject coin = GameObject.FindGameObjectWithTag("Coin");
        Host.Do("coin");
        // The touched coin is Coin0, at z 60, and it adds one to the stored 4.
        Assert.Equal(5, PlayerPrefs.GetInt("Coins"));
        Host.Wait(0.9f);
        // The coin stays in the scene for 45 frames. After 50, FindGameObjectWithTag gives another
        // coin, since the stub's Destroy takes the object out of the scene.
        Assert.Same(coin, GameObject.FindGameObjectWithTag("Coin"));
        Host.Wait(0.1f);
        Assert.NotSame(coin, GameObject.FindGameObjectWithTag("Coin"));
    }

    [Fact]
    public void CrashStopsTheRunAndOpensGameOverTwoSecondsLater()
    {
        Host.Do("race");
        Host.Wait(1);
        PlayerConfig player = Object.FindObjectOfType<PlayerConfig>();
        // The run is marked continued before the crash, so the test can check that the crash
        // clears this flag as well as isPlaying.
        player._gameIsContinued = true;
        Host.Do("crash");
        Assert.Equal(0, Speed());
        Assert.True(Vehicle.GetComponent<VehicleConfig>().DieObje.activeSelf);
        Assert.False(player.isPlaying || player._gameIsContinued);
        GameObject panel = Object.FindObjectOfType<MenuManager>().GameOverPanel;
        // The game-over panel opens between 95 and 100 frames after the crash frame.
        Host.Wait(1.9f);
        Assert.False(panel.activeSelf);
        Host.Wait(0.1f);
        Assert.True(panel.activeSelf);
    }

    [Fact]
    public void ScoreGrowsEachSecondUntilACrash()
    {
        Host.Do("race");
        Host.Wait(2.5f);
        Text score = Object.FindObjectOfType<PlayerConfig>().ScoreTxt;
        // The 2.5 s wait plus the race command's frame is 126 frames, a score of 2.52, which the
        // label truncates to "2"; three seconds after the crash the label is unchanged.
        Assert.Equal("2", score.text);
        Host.Do("crash");
        Host.Wait(3);
        Assert.Equal("2", score.text);
    }

    [Fact]
    public void RoadStartsWithTwoTilesAndGrowsAsTheCarDrives()
    {
        Host.Do("race");
        // After the first frame the road has two tiles, and it gains a third within a second.
        Assert.Equal(2, Count<RoadManager>());
        Host.Wait(1);
        Assert.Equal(3, Count<RoadManager>());
    }

    [Fact]
    public void ObstaclesStartAt240AndGrowAsTheCarDrives()
    {
        Host.Do("race");
        Assert.Equal(2, Count<SpawnManager>());
        // The first obstacle group found sits at z 240 and y 1.
        Assert.Equal(240, GameObject.FindGameObjectWithTag("Enemy").transform.position.z);
        Assert.Equal(1, GameObject.FindGameObjectWithTag("Enemy").transform.position.y);
        Host.Wait(3.7f);
        Assert.Equal(3, Count<SpawnManager>());
    }

    [Fact]
    public void RoadAndObstaclesSpawnOnlyPastTheirThresholds()
    {
        Host.Do("race");
        // The car is moved by hand: at z 240 the road has four tiles and two obstacle groups, and
        // half a unit further one more of each appears.
        Vehicle.position = new Vector3(20, 0, 240);
        Host.Wait(0.1f);
        Assert.Equal((4, 2), (Count<RoadManager>(), Count<SpawnManager>()));
        Vehicle.position = new Vector3(20, 0, 240.5f);
        Host.Wait(Host.Step);
        Assert.Equal((5, 3), (Count<RoadManager>(), Count<SpawnManager>()));
    }

    [Fact]
    public void CoinTurnsAboutUpAndFanAboutForward()
    {
        // Calls Race directly, so no frame runs until Wait, which gives 50. By the stub's Axis, a
        // 90° turn about y gives a y component of sin 45° ≈ 0.7071, and a 180° turn about z gives
        // a z component of sin 90° = 1. The fan is the ScoreConfig found first because it is
        // created before the coins.
        Host.Race();
        Host.Wait(1);
        Assert.Equal(0.7071f, GameObject.FindGameObjectWithTag("Coin").transform.rotation.y, 3);
        Assert.Equal(1, Object.FindObjectOfType<ScoreConfig>().transform.rotation.z, 3);
    }

    [Fact]
    public void RewindPlaysPositionsBackNewestFirstAndStopsWhenTheyRunOut()
    {
        Host.Do("race");
        Host.Wait(6);
        // After 6 s the car is far along. During 4.9 s of rewind it goes back more than 350 units,
        // and within 0.2 s more the recorded positions run out and rewinding stops.
        float z = Vehicle.position.z;
        Host.Do("rewind");
        Host.Wait(4.9f);
        RewindTimes rewind = Vehicle.GetComponent<RewindTimes>();
        Assert.True(rewind.isRewinding && Vehicle.position.z < z - 350);
        Host.Wait(0.2f);
        Assert.False(rewind.isRewinding);
    }

    [Fact]
    public void ButtonDownLooksPressedAndButtonUpGrey()
    {
        Host.Do("menu");
        UIButtons button = Object.FindObjectOfType<UIButtons>();
        Host.Do("down");
        // Pressed, the green value is 0 on the background and 1 on the icon and label; released,
        // it is 0.12 and 0.75.
        Assert.Equal((0f, 1f, 1f), (button.backgroundImg.color.g, button.frontImg.color.g, button.txtColor.color.g));
        Host.Do("up");
        Assert.Equal((0.12f, 0.75f, 0.75f), (button.backgroundImg.color.g, button.frontImg.color.g, button.txtColor.color.g));
    }

    [Fact]
    public void StoredVehicleIsOnShowAndCanBeSwapped()
    {
        PlayerPrefs.SetInt("VehicleNumber", 2);
        Host.Do("menu");
        // The stored number 2 picks the third prefab. Shown reads the first active VehicleID, and
        // because the stub's Destroy takes the old car out at once, the swapped-in copy is found
        // without a frame.
        Assert.Equal("BuggyGreen", Shown);
        Object.FindObjectOfType<VehicleManager>().DestroyAndSpawnVehicle(1);
        Assert.Equal("BuggyBlue", Shown);
    }

    [Fact]
    public void BrowsingWrapsAtBothEnds()
    {
        Host.Do("menu");
        Host.Do("prev");
        // prev from the first vehicle wraps to the last, and next from the last wraps back to the
        // first.
        Assert.Equal("BuggyGreen", Shown);
        Host.Do("next");
        Assert.Equal("PUBGBuggyOrange", Shown);
        Host.Do("next");
        Assert.Equal("BuggyBlue", Shown);
    }

    [Fact]
    public void LockedVehicleIsBoughtWithEnoughCoinsThenSelectedOnTheNextPress()
    {
        PlayerPrefs.SetInt("Coins", 60);
        Host.Do("menu");
        // With 60 coins, the green buggy at 120 is refused, then the blue one at 50 is bought,
        // leaving 10 and storing "Unlock" under its name. The selected number stays 0 until select
        // is pressed again.
        foreach (string press in new[] { "prev", "select", "next", "next", "select" }) Host.Do(press);
        Assert.False(PlayerPrefs.HasKey("BuggyGreen"));
        Assert.Equal(("Unlock", 10), (PlayerPrefs.GetString("BuggyBlue"), PlayerPrefs.GetInt("Coins")));
        VehicleManager vehicles = Object.FindObjectOfType<VehicleManager>();
        Assert.Equal(0, vehicles.whatIsVehicleNumber);
        Host.Do("select");
        Assert.Equal((1, 1), (vehicles.whatIsVehicleNumber, PlayerPrefs.GetInt("VehicleNumber")));
    }

    [Fact]
    public void ShopLabelsShowCoinsAndTheVehicleState()
    {
        PlayerPrefs.SetInt("Coins", 7);
        PlayerPrefs.SetString("BuggyGreen", "Unlock");
        Host.Do("menu");
        // Coins show as "7 B". The selected orange buggy shows Selected, the locked blue one shows
        // its price and the lock image, and the pre-unlocked green one shows Select?.
        Assert.Equal(("7 B", "Selected", false), (Shop.CoinsTxt.text, Shop.VehicleStatusTxt.text, Shop.LockIMG.activeSelf));
        Host.Do("next");
        Assert.Equal(("Unlock: 50B", true), (Shop.VehicleStatusTxt.text, Shop.LockIMG.activeSelf));
        Host.Do("next");
        Assert.Equal(("Select?", false), (Shop.VehicleStatusTxt.text, Shop.LockIMG.activeSelf));
    }

    [Fact]
    public void ShopOpensAndBackClosesItOnTheSelectedVehicle()
    {
        Host.Do("menu");
        GameObject panel = Object.FindObjectOfType<MenuManager>().ShopPanel;
        Host.Do("shop");
        Assert.True(panel.activeSelf);
        Host.Do("next");
        Host.Do("back");
        // After browsing, back closes the panel and shows the selected vehicle again.
        Assert.Equal(("PUBGBuggyOrange", false), (Shown, panel.activeSelf));
    }
}

// The start: the host's part, as Unity would play the game. It builds the menu and race scenes from
// the scripts, runs frames, and passes typed commands on as the player's button presses and as the
// physics' trigger events. Art and sound are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Seconds per frame for every frame the host runs; it equals the stub's Time.fixedDeltaTime, so
/// one second of play is 50 frames.
/// </summary>
public static class Host
{
    public const float Step = 0.02f;

    /// <summary>
    /// The new object joins the scene when it is constructed, and with no parent SetParent(null)
    /// leaves it at the root. The tag is set here because FindGameObjectWithTag compares it
    /// exactly.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.SetParent(parent?.transform);
        return obj;
    }

    static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

    // The vehicle prefabs: the first is the one ShopManager unlocks without a purchase.
    static GameObject[] Vehicles(bool race)
    {
        // Names and prices are matched by the index i, so both arrays must stay the same length;
        // the first vehicle costs 0.
        string[] names = { "PUBGBuggyOrange", "BuggyBlue", "BuggyGreen" };
        int[] prices = { 0, 50, 120 };
        return names.Select((name, i) =>
        {
            // Only race vehicles carry the Player tag, which Touch, Screen and the tests use to
            // find the car; in the menu the car on show is found through its VehicleID instead.
            GameObject vehicle = Make(name, null, race ? "Player" : "Untagged");
            VehicleConfig config = vehicle.AddComponent<VehicleConfig>();
            config.GameMenu = !race;
            config.LeftWheel = Make("LeftWheel", vehicle);
            config.RightWheel = Make("RightWheel", vehicle);
            config.DieObje = Make("DieObje", vehicle);
            config.DieObje.SetActive(false);
            // One clip object serves both sounds; the stub's AudioSource plays nothing, so the
            // clip only needs to be non-null.
            config.coinSelectSnd = config.DieSnd = new AudioClip();
            vehicle.AddComponent<AudioSource>();
            if (race) vehicle.AddComponent<RewindTimes>();
            VehicleID id = vehicle.AddComponent<VehicleID>();
            id.VehicleNameID = name;
            id.VehiclePrice = prices[i];
            // Taking the vehicle out of the scene makes it a prefab. VehicleManager's Awake copies
            // one, and Instantiate points the copy's LeftWheel, RightWheel and DieObje at the
            // copy's own children rather than the prefab's.
            SceneManager.MakePrefab(vehicle);
            return vehicle;
        }).ToArray();
    }

    public static void Menu()
    {
        // Clears every object, coroutine and pending destroy and resets the clock, so a menu
        // command replaces whatever scene was playing; PlayerPrefs values survive the change.
        SceneManager.NewScene();
        Make("PlayerConfig").AddComponent<PlayerConfig>();
        MenuManager menu = Make("Menu").AddComponent<MenuManager>();
        menu.ShopPanel = Make("ShopPanel");
        // The panel starts closed; GameShop flips it, so the first shop command opens it.
        menu.ShopPanel.SetActive(false);
        // Scripts added here do not run yet: Awake and then Start come on the next
        // SceneManager.Frame, which Do runs after this method returns. VehicleManager's Awake then
        // spawns the stored vehicle before any Start looks for it.
        Make("Vehicles").AddComponent<VehicleManager>().VehiclePrefabs = Vehicles(false);
        GameObject shopObject = Make("Shop");
        shopObject.AddComponent<AudioSource>();
        ShopManager shop = shopObject.AddComponent<ShopManager>();
        shop.giftSnd = new AudioClip();
        shop.LockIMG = Make("LockIMG", menu.ShopPanel);
        shop.VehicleStatusTxt = Label("VehicleStatus", menu.ShopPanel);
        shop.CoinsTxt = Label("Coins", menu.ShopPanel);
        shop.GiftTextObj = Make("GiftText", menu.ShopPanel);
        shop.GiftTxt = shop.GiftTextObj.AddComponent<Text>();
        shop.GiftTextObj.SetActive(false);
        Make("Purchase").AddComponent<PurchaseConfig>();
        Make("GPS").AddComponent<GPSManager>();
        GameObject button = Make("ShopButton");
        UIButtons look = button.AddComponent<UIButtons>();
        look.backgroundImg = button.AddComponent<Image>();
        look.frontImg = Make("Icon", button).AddComponent<Image>();
        look.txtColor = Label("Label", button);
    }

    public static void Race()
    {
        SceneManager.NewScene();
        PlayerConfig player = Make("PlayerConfig").AddComponent<PlayerConfig>();
        // The run plays from the first frame at one point per second, so the score label shows
        // whole seconds. After 126 frames (the race command's frame plus Wait(2.5)), Score is 2.52
        // and shows "2".
        player.isPlaying = true;
        player.pointsPerSecond = 1;
        player.ScoreTxt = Label("Score", null);
        MenuManager menu = Make("Menu").AddComponent<MenuManager>();
        menu.GameOverPanel = Make("GameOverPanel");
        menu.GameOverPanel.SetActive(false);
        Make("Vehicles").AddComponent<VehicleManager>().VehiclePrefabs = Vehicles(true);
        GameObject tile = Make("RoadTile");
        // The tile becomes a prefab, out of the scene, and is reached only through tilePrefabs.
        SceneManager.MakePrefab(tile);
        Make("Road").AddComponent<RoadManager>().tilePrefabs = new[] { tile };
        Make("Obstacles").AddComponent<SpawnManager>().Prefabs = Enumerable.Range(0, 3).Select(i =>
        {
            // Each obstacle group carries the Enemy tag and a Collider, which the crash command
            // hands to the car. As prefabs these are out of the scene, so Touch("Enemy") can only
            // find a copy that has been placed in it.
            GameObject group = Make("ObstacleGroup" + i, null, "Enemy");
            group.AddComponent<Collider>();
            SceneManager.MakePrefab(group);
            return group;
        }).ToArray();
        // The fan has a ScoreConfig like a coin but no Coin tag and no Collider, so the coin
        // command never touches it. Being made before the coins, it is the ScoreConfig that
        // FindObjectOfType returns.
        ScoreConfig fan = Make("Fan").AddComponent<ScoreConfig>();
        fan.coinRotation = 180;
        fan.fan = true;
        for (int i = 0; i < 3; i++)
        {
            GameObject coin = Make("Coin" + i, null, "Coin");
            // Coins stand at x 20 along z 60, 100 and 140; Touch("Coin") picks the first one still
            // active in the scene.
            coin.transform.position = new Vector3(20, 1, 60 + 40 * i);
            coin.AddComponent<ScoreConfig>().coinRotation = 90;
            coin.AddComponent<Animator>();
            coin.AddComponent<Collider>();
        }
        Make("Controls").AddComponent<VehControll>();
    }

    public static void Wait(float seconds)
    {
        // The frame count is rounded so float division does not lose a frame: 0.44 s gives 22
        // frames and 2.5 s gives 125. A time under half a step gives none.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
            SceneManager.Frame(Step);
    }

    // In the physics' place: the vehicle enters the trigger of an object with this tag.
    static void Touch(string tag) =>
        GameObject.FindGameObjectWithTag("Player").SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag(tag).GetComponent<Collider>());

    // One command of the player's, then a frame.
    public static void Do(string command)
    {
        // Extra spaces are dropped, so "wait  2" still works. Main never passes a blank line,
        // which would leave words empty.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // These are looked up before the switch, and each is null in the scene that lacks it. A
        // command that needs a missing one, such as next during a race, throws
        // NullReferenceException, which Main prints.
        ShopManager shop = Object.FindObjectOfType<ShopManager>();
        VehControll controls = Object.FindObjectOfType<VehControll>();
        UIButtons button = Object.FindObjectOfType<UIButtons>();
        switch (words[0])
        {
            case "menu": Menu(); break;
            case "race": Race(); break;
            // Wait parses with the invariant culture, so a decimal point is always a dot. It
            // returns at once because Wait has already run its own frames.
            case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
            case "shop": Object.FindObjectOfType<MenuManager>().GameShop(); break;
            case "next": shop.NextVehicle("Plus"); break;
            case "prev": shop.NextVehicle("Minus"); break;
            case "select": shop.SelectBuggy(); break;
            case "gift": shop.GiftSystem(); break;
            case "back": shop.BackMenu(); break;
            case "left": controls.TurnLeft(); break;
            case "right": controls.TurnRight(); break;
            case "rewind": Object.FindObjectOfType<RewindTimes>().StartRewind(); break;
            case "down": button.ButtonDown(); break;
            case "up": button.ButtonUp(); break;
            case "coin": Touch("Coin"); break;
            case "crash": Touch("Enemy"); break;
            default: throw new ArgumentException("unknown command " + words[0]);
        }
        // Every other command is followed by one frame, so Start, Update and due coroutines run
        // before Screen reads the result.
        SceneManager.Frame(Step);
    }

    static string Open(GameObject panel) => panel.activeSelf ? "open" : "closed";

    // What the screen would show.
    public static string Screen()
    {
        ShopManager shop = Object.FindObjectOfType<ShopManager>();
        MenuManager menu = Object.FindObjectOfType<MenuManager>();
        // A ShopManager exists only in the menu scene, so its presence chooses the menu line over
        // the race line.
        if (shop != null)
            return $"vehicle {Object.FindObjectOfType<VehicleID>().VehicleNameID} | coins {shop.CoinsTxt.text} | {shop.VehicleStatusTxt.text} | lock "
                + $"{shop.LockIMG.activeSelf} | gift {(shop.GiftTextObj.activeSelf ? shop.GiftTxt.text : "-")} | shop {Open(menu.ShopPanel)} | "
                + $"button background {Object.FindObjectOfType<UIButtons>().backgroundImg.color.r}";
        Transform vehicle = GameObject.FindGameObjectWithTag("Player").transform;
        Quaternion coin = GameObject.FindGameObjectWithTag("Coin").transform.rotation;
        // Positions show one decimal. Tiles and obstacle groups are counted as children of the
        // RoadManager and SpawnManager objects, and coins come from PlayerPrefs rather than from a
        // label.
        return FormattableString.Invariant($"vehicle x {vehicle.position.x:0.0} z {vehicle.position.z:0.0} | score ")
            + $"{Object.FindObjectOfType<PlayerConfig>().ScoreTxt.text} | coins {PlayerPrefs.GetInt("Coins")} | coin turn "
            + $"{coin.eulerAngles.y:0}° | road tiles {Object.FindObjectOfType<RoadManager>().transform.childCount} | "
            + $"obstacle groups {Object.FindObjectOfType<SpawnManager>().transform.childCount} | game over {Open(menu.GameOverPanel)}";
    }

    static void Main()
    {
        // The program opens on the menu scene and prints it before reading any command.
        Do("menu");
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            if (line.Trim() == "") continue;
            try
            {
                Do(line);
            }
            catch (Exception e)
            {
                // Scripts are called through reflection, which wraps their exceptions in
                // TargetInvocationException, so the inner message is the one shown. Reading then
                // continues, and the screen is still printed.
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
            Console.WriteLine(Screen());
        }
    }
}

// The host's part, which the Unity engine plays in the real game: Scenes builds scene 0 (the menu) and scene 1 (the
// game) from the game's own components whenever SceneManager loads them, with fields and event listeners set as the
// inspector would, and Program plays through the game on the engine stand-in as a player would.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Any build index other than 0 builds the game scene. The handler has to be added before the
    /// first SceneManager.LoadScene, as Main does, or that first scene would come up empty.
    /// </summary>
    public static void Register() => SceneManager.sceneLoaded += (scene, mode) =>
    {
        if (scene.buildIndex == 0)
            Menu();
        else
            Game();
    };

    /// <summary>
    /// Each component gets a new object of its own. With no parent, the object is a root of the
    /// scene.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// The object starts inactive, so its scripts are not awoken, and GameObject.Find skips it and
    /// its children until something activates it.
    /// </summary>
    static GameObject Hidden(string name, GameObject parent)
    {
        var go = Add<Transform>(name, parent).gameObject;
        go.SetActive(false);
        return go;
    }

    static GameObject Button(string name, GameObject parent, UnityAction onClick)
    {
        var button = Add<Button>(name, parent);
        button.onClick.AddListener(onClick);
        return button.gameObject;
    }

    // What the player walks into: the physics trigger fires the event.
    static void Trigger(Component target, UnityAction onEnter) =>
        target.gameObject.AddComponent<TriggerScript>().onTriggerEnterEvent.AddListener(onEnter);

    static void Menu()
    {
        var save = new GameObject("SaveModule");
        save.AddComponent<SaveScript>();
        save.AddComponent<LoadSaveScript>();

        var music = Add<MusicManager>("MusicManager");
        music.m_musicList = new List<AudioSource> { music.gameObject.AddComponent<AudioSource>(), music.gameObject.AddComponent<AudioSource>() };
        music.m_soundList = new List<AudioSource> { music.gameObject.AddComponent<AudioSource>() };
        music.m_globalMusicVolume = 0.8f;
        music.m_globalSoundVolume = 1;

        // The name must stay "PurchaseFreeAds", because PurchaseFreeAds.Init looks the object up
        // by exactly that name to keep it across loads.
        Add<PurchaseFreeAds>("PurchaseFreeAds");

        var camera = Add<CameraMenu>("MenuCamera");
        camera.rotAngle = new Vector2(10, 5);
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<Camera>();

        var menu = Add<MainMenuScript>("Menu");
        menu.gameObject.AddComponent<DoOnEnable>().onEnableEvent.AddListener(() => MusicManager.Instance.StartPlayMusicAlonePattern3sec(0));
        menu.m_sliderGO = Hidden("LoadingBar", menu.gameObject);
        menu.m_slider = menu.m_sliderGO.AddComponent<Slider>();
        menu.m_light = Add<Light>("Light", menu.gameObject).gameObject;
        menu.m_loadingText = Hidden("LoadingText", menu.gameObject);
        menu.m_purchaseButton = Button("RemoveAdsButton", menu.gameObject, menu.CallToPurchaseFreeAds);
        menu.m_purchaseButton.SetActive(false);
        menu.m_disableToo = new List<GameObject> { Button("StartButton", menu.gameObject, menu.StartGame), Button("ExitButton", menu.gameObject, menu.Exit), menu.m_purchaseButton };
    }

    static void Game()
    {
        var holder = new GameObject("ScriptsHolderGO");
        var levels = holder.AddComponent<LevelManager>();
        var lamps = holder.AddComponent<LampsManager>();
        var ads = holder.AddComponent<AdsSpecificThings>();
        var player = holder.AddComponent<PlayerManager>();
        holder.AddComponent<MyAppodeal>();

        player.m_playerTr = Add<CharacterController>("Player").transform;

        var lamp = Add<Animator>("Lamp").gameObject;
        Add<Light>("Bulb", lamp);
        lamps.m_lamps = new List<GameObject> { lamp };
        lamps.m_sharedLampsMaterial = new Material();
        lamps.m_darkerGradient.colorKeys = new[] { new GradientColorKey(Color.gray, 0), new GradientColorKey(Color.black, 1) };
        lamps.m_darkGradient.colorKeys = new[] { new GradientColorKey(Color.black, 0), new GradientColorKey(Color.black, 1) };

        var init = Add<InitScript>("Init");
        // GameCanvas is a hidden root. The game's remove-ads button and ad banner under it stay
        // inactive, and out of reach of GameObject.Find, until the canvas is activated.
        init.m_enableCanvas = Hidden("GameCanvas", null);
        var removeAds = Button("RemoveAdsButton", init.m_enableCanvas, init.CallToPurchaseFreeAds);
        removeAds.AddComponent<InactiveIfPurchased>().m_btn = removeAds.GetComponent<Button>();
        ads.m_adsSpecificThings = new List<GameObject> { Add<Canvas>("AdsBanner", init.m_enableCanvas).gameObject };

        levels.m_leftDoor = Add<DoorNextLevel>("LeftDoor");
        levels.m_leftDoor.m_isLeftDoor = true;
        levels.m_rightDoor = Add<DoorNextLevel>("RightDoor");
        // Both doors move to another level when the player enters their trigger. The level each
        // door leads to comes from the current level's entry in the table below.
        Trigger(levels.m_leftDoor, levels.m_leftDoor.GoToNextLevel);
        Trigger(levels.m_rightDoor, levels.m_rightDoor.GoToNextLevel);
        levels.m_debugLevelText = Add<TextMeshProUGUI>("LevelText");
        // The arguments are name, index, light on, darker light, left-door level and right-door
        // level. Taking the right-hand door from the Hall (0) leads to 1, then 2, then 3. Main
        // follows this route into the Cellar, whose doors both lead back to the Hall.
        levels.m_levels = new List<LevelManager.LevelData>
        {
            Level("Hall", 0, true, false, 2, 1),
            Level("Corridor", 1, false, false, 0, 2),
            Level("Attic", 2, true, true, 1, 3),
            Level("Cellar", 3, false, false, 0, 0),
        };

        var door = Add<DoorController>("LockedDoor");
        // The door starts closed and locked. With the key held, the first SwitchDoorOpen only
        // spends the key to unlock the door, and the second call opens it, which is why Main calls
        // it twice.
        door.gameObject.AddComponent<Animator>().Play("IdleClosed");
        door.m_isDoorLocked = true;

        var key = Add<KeyObject>("Key");
        Trigger(key, key.GetKey);
        // The cellar key hangs under the Cellar's room object, which starts hidden. It can be
        // found and taken only after the Cellar is loaded and its room shown.
        var cellarKey = Add<KeyObject>("CellarKey", levels.m_levels[3].m_onLoadObjects[0]);
        Trigger(cellarKey, cellarKey.GetKey);

        var exit = Add<HouseExit>("HouseExit");
        Trigger(exit, exit.ExitFromHouse);
        exit.onGoodEnd.AddListener(init.MainMenu);
        exit.onBadEnd.AddListener(init.MainMenu);
    }

    /// <summary>
    /// Each level gets one hidden room object, named after the level with "Room" appended, as its
    /// only object to show on load.
    /// </summary>
    static LevelManager.LevelData Level(string name, int index, bool lightOn, bool darker, int leftDoor, int rightDoor) => new()
    {
        name = name,
        m_levelIndex = index,
        m_isLightOn = lightOn,
        m_isDarkerLight = darker,
        m_onLoadObjects = new List<GameObject> { Hidden(name + "Room", null) },
        m_leftDoorLevel = leftDoor,
        m_rightDoorLevel = rightDoor,
    };
}

static class Program
{
    /// <summary>
    /// Each frame is a fixed step of 0.02 seconds, so Frames(15) advances 0.3 seconds of game time.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(0.02f);
    }

    /// <summary>
    /// Throws a NullReferenceException when no active object of that name exists, because
    /// GameObject.Find skips inactive objects.
    /// </summary>
    static void Press(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

    /// <summary>
    /// Stands in for physics by sending OnTriggerEnter, with the player's Collider, to every script
    /// on the named object. This lets the TriggerScript added by Scenes.Trigger raise its event.
    /// </summary>
    static void Enter(string trigger) => GameObject.Find(trigger).SendMessage("OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());

    static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Five frames let the menu's scripts be awoken and started before any button is pressed.
        Frames(5);
        Debug.Log("> Remove ads");
        Press("RemoveAdsButton");
        Debug.Log("> Start");
        Press("StartButton");
        // The game scene may arrive some frames after the press, so this polls for up to ten
        // frames until the Player exists.
        for (int i = 0; i < 10 && GameObject.Find("Player") == null; i++)
            Frames(1);
        Debug.Log("Level: " + GameObject.Find("LevelText").GetComponent<TextMeshProUGUI>().text);
        Debug.Log("> The player takes the key and opens the locked door");
        Enter("Key");
        var door = GameObject.Find("LockedDoor").GetComponent<DoorController>();
        door.SwitchDoorOpen(false);
        door.SwitchDoorOpen(false);
        Debug.Log("> The player goes through the right-hand doors to the cellar");
        for (int i = 0; i < 3; i++)
        {
            Enter("RightDoor");
            Debug.Log("Level: " + GameObject.Find("LevelText").GetComponent<TextMeshProUGUI>().text);
            // Lets the pause that each door puts on the player end before the next door is
            // entered.
            Frames(15);
        }
        Debug.Log("> The player takes the cellar key and reaches the house exit");
        Enter("CellarKey");
        Enter("HouseExit");
        Frames(2);
        Debug.Log("> Exit");
        Press("ExitButton");
    }
}

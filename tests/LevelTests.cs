using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class LevelTests : SceneTest
{
    [Fact]
    public void LoadLevelSwapsTheLevelsAndShowsAnInterstitialOnTheFourthLoadThenEveryThird()
    {
        // The values asserted below match the level table of Scenes.Game. The attic, index 2, is
        // lit with the darker light, and its doors lead to 1 and 3.
        Scene(1);
        var levels = LevelManager.Instance;
        LevelManager.LevelData hall = levels.m_levels[0], attic = levels.m_levels[2];
        var events = new List<string>();
        hall.onLevelPassedEvent.AddListener(() => events.Add("hall passed"));
        attic.onLoadEvent.AddListener(() => events.Add("attic loaded"));
        levels.onLoadLevelCalled.AddListener(() => events.Add("load called"));
        // Created through Activator with non-public constructors allowed. Its UnityEvent is set by
        // hand, because Serialization.Fill runs only on components, not on objects made this way.
        var delayed = (LevelManager.DelayedEvents)Activator.CreateInstance(typeof(LevelManager.DelayedEvents), true);
        delayed.m_delay = 0.5f;
        delayed.m_onEvent = new UnityEvent();
        delayed.m_onEvent.AddListener(() => events.Add("delayed"));
        attic.onDelayedEvents.Add(delayed);

        levels.LoadLevel(2);
        // The level being left is passed before the new one loads, and onLoadLevelCalled comes
        // last.
        Assert.Equal(new[] { "hall passed", "attic loaded", "load called" }, events);
        Assert.False(hall.m_onLoadObjects[0].activeSelf);
        Assert.True(attic.m_onLoadObjects[0].activeSelf);
        Assert.True(GameObject.Find("Bulb").GetComponent<Light>().enabled);
        Assert.True(LampsManager.Instance.m_isDarkerMode);
        Assert.Equal((1, 3), (levels.m_leftDoor.nextLevel, levels.m_rightDoor.nextLevel));
        Assert.Equal("Attic", levels.m_debugLevelText.text);
        // The 0.5-second delay must not have run after four frames, but must have run after the
        // fifth.
        Frames(4);
        Assert.DoesNotContain("delayed", events);
        Frames(1);
        Assert.Contains("delayed", events);

        var interstitials = new List<int>();
        // Loads 3 to 7 go to levels 3, 0, 1, 2 and 3. The interstitial count rises at load 4 and
        // again at load 7, which is three loads later.
        for (int load = 3; load <= 7; load++)
        {
            levels.LoadLevel(load % 4);
            interstitials.Add(Count("interstitial"));
        }
        Assert.Equal(new[] { 0, 1, 1, 1, 2 }, interstitials);
        // The attic's delayed event of load 6 is cancelled when load 7 leaves the attic.
        Frames(5);
        Assert.Single(events, e => e == "delayed");
    }

    [Fact]
    public void ObjectsHiddenOnRestartHideAgainOnlyWhenTheSameLevelReloads()
    {
        Scene(1);
        var levels = LevelManager.Instance;
        var used = new GameObject("UsedThing");
        levels.AddGameObjectToInactiveOnLevelRestart(used);
        // Reloading level 0 hides the registered object. Moving on to level 1 shows it again and
        // empties the list.
        levels.LoadLevel(0);
        Assert.False(used.activeSelf);
        levels.LoadLevel(1);
        Assert.True(used.activeSelf);
        Assert.Empty(levels.m_setInactiveOnRestart);
    }

    [Fact]
    public void NextLevelDoorPausesThePlayerAndLoadsItsLevelUnlessBroken()
    {
        Scene(1);
        var door = LevelManager.Instance.m_leftDoor;
        var controller = GameObject.Find("Player").GetComponent<CharacterController>();
        // From the Hall, the left door leads to level 2. The player's controller stays off for the
        // frame after the pass and is back on after the second frame.
        door.GoToNextLevel();
        Assert.Equal("Vibration: 60 ms", Lines()[^1]);
        Assert.False(controller.enabled);
        Assert.True(PlayerManager.Instance.m_isLastInteractedDoorIsLeftCoridor);
        Assert.Equal(2, LevelManager.Instance.m_currentLevel);
        Frames(1);
        Assert.False(controller.enabled);
        Frames(1);
        Assert.True(controller.enabled);

        // A broken door still pauses the player but loads nothing, so the level stays 2 until the
        // door is mended.
        door.SetDoorNextLevel(3);
        door.SetDoorBroken(true);
        door.GoToNextLevel();
        Assert.False(controller.enabled);
        Assert.Equal(2, LevelManager.Instance.m_currentLevel);
        Frames(2);
        Assert.True(controller.enabled);
        door.SetDoorBroken(false);
        door.GoToNextLevel();
        Assert.Equal(3, LevelManager.Instance.m_currentLevel);
    }

    [Fact]
    public void TakingTheKeyGivesItToThePlayerAndHidesIt()
    {
        Scene(1);
        var key = GameObject.Find("Key");
        key.SendMessage("OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
        Assert.True(PlayerManager.Instance.m_isHaveKey);
        Assert.False(key.activeSelf);
    }

    [Fact]
    public void HouseExitNeedsTheKeyAndEndsWellWithFivePhotos()
    {
        var player = Player();
        var exit = Add<HouseExit>("HouseExit");
        var ends = new List<string>();
        exit.onGoodEnd.AddListener(() => ends.Add("good"));
        exit.onBadEnd.AddListener(() => ends.Add("bad"));
        Frames(1);
        // Leaving without the key does nothing, so neither end fires and only the two later exits
        // add to ends. Each exit spends the key; four photos give the bad end and five give the
        // good one.
        exit.ExitFromHouse();
        foreach (int photos in new[] { 4, 5 })
        {
            player.m_isHaveKey = true;
            player.m_photos = photos;
            exit.ExitFromHouse();
            Assert.False(player.m_isHaveKey);
        }
        Assert.Equal(new[] { "bad", "good" }, ends);
    }

    [Fact]
    public void WatchingFiresOnceAfterItsTimeWithAClearLineOfSight()
    {
        Player(new Vector3(0, 0, 5));
        // The wall stands between the player at z 5 and the doll, so the watch does not count
        // while the wall is active.
        var wall = Add<SphereCollider>("Wall", new Vector3(0, 0.5f, 2.5f));
        var watcher = Add<WatchingScript>("Doll");
        watcher.m_isTriggerOnWatch = true;
        watcher.m_watchTimeToActivate = 0.25f;
        int fired = 0;
        watcher.onWatchedEvent.AddListener(() => fired++);
        Frames(1);
        watcher.gameObject.SendMessage("OnBecameVisible");
        Frames(5);
        Assert.Equal(0, fired);
        wall.gameObject.SetActive(false);
        // Two frames with a clear line are not enough for the 0.25 watch time. Five more frames
        // are, and the event fires only once.
        Frames(2);
        Assert.Equal(0, fired);
        Frames(5);
        Assert.Equal(1, fired);
    }

    [Fact]
    public void UnwatchedTimerRunsWhileInvisibleAndIgnoresTheLineOfSightWhenTold()
    {
        Player(new Vector3(0, 0, 5));
        Add<SphereCollider>("Wall", new Vector3(0, 0.5f, 2.5f));
        var watcher = Add<WatchingScript>("Doll");
        // With m_isIgnoreRaycast the wall does not matter. Three visible frames do not fire the
        // event, but two frames after OnBecameInvisible do, so it is the unwatched time that
        // counts.
        watcher.m_isIgnoreRaycast = true;
        watcher.m_watchTimeToActivate = 0.15f;
        int fired = 0;
        watcher.onWatchedEvent.AddListener(() => fired++);
        Frames(1);
        watcher.gameObject.SendMessage("OnBecameVisible");
        Frames(3);
        Assert.Equal(0, fired);
        watcher.gameObject.SendMessage("OnBecameInvisible");
        Frames(2);
        Assert.Equal(1, fired);
    }

    static DoorController Door(string state = "IdleClosed")
    {
        var door = Add<DoorController>("Door");
        door.gameObject.AddComponent<Animator>().Play(state);
        return door;
    }

    [Fact]
    public void DoorOpensClosesSpendsTheKeyOnItsLockSyncsAndUnlocksLater()
    {
        var player = Player();
        var door = Door();
        door.m_isDoorLocked = true;
        var events = new List<string>();
        door.onInterractionEvent.AddListener(() => events.Add("interaction"));
        door.onUnlockedByKeyEvent.AddListener(() => events.Add("unlocked"));
        Frames(1);
        // While the door is locked and the player has no key, only the interaction event fires and
        // the door stays closed. With the key, the call unlocks the door and spends the key. It
        // raises the unlock event but not the interaction one, and the door stays closed.
        door.SwitchDoorOpen(false);
        Assert.True(Is(door, "IdleClosed") && door.m_isDoorLocked);
        player.m_isHaveKey = true;
        door.SwitchDoorOpen(false);
        Assert.False(door.m_isDoorLocked || player.m_isHaveKey);
        Assert.True(Is(door, "IdleClosed"));
        door.SwitchDoorOpen(false);
        Assert.True(Is(door, "Opening"));
        door.GetComponent<Animator>().Play("IdleOpened");
        door.SwitchDoorOpen(false);
        Assert.True(Is(door, "Closing"));
        door.GetComponent<Animator>().Play("HalfOpened");
        // A half-open door given true stays as it is, though the interaction event still fires.
        door.SwitchDoorOpen(true);
        Assert.True(Is(door, "HalfOpened"));
        Assert.Equal(new[] { "interaction", "unlocked", "interaction", "interaction", "interaction" }, events);

        var other = Door("IdleOpened");
        Frames(1);
        // Syncing copies the other door's animation state. A lock set afterwards is lifted 0.3
        // seconds later: it is still on after two frames and off after the third.
        door.SyncWithOtherDoor(other);
        Assert.True(Is(door, "IdleOpened"));
        door.SetLockState(true);
        door.UnclockDoorAfterTime(0.3f);
        Frames(2);
        Assert.True(door.m_isDoorLocked);
        Frames(1);
        Assert.False(door.m_isDoorLocked);
    }

    [Fact]
    public void RelativeDoorOpensTowardThePlayersSideAndDrivesItsSyncedDoor()
    {
        Player();
        var door = Door();
        var synced = Door();
        door.m_syncDoor = synced;
        Frames(1);
        door.SwitchDoorOpenRelative(false);
        Assert.True(Is(door, "Opening") && Is(synced, "Opening"));
        door.GetComponent<Animator>().Play("IdleClosed");
        // Turned 90 degrees about x, the door has the player on its other side. It and its synced
        // door therefore use the A animations, and closing from IdleOpenedA uses ClosingA.
        door.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        door.SwitchDoorOpenRelative(false);
        Assert.True(Is(door, "OpeningA") && Is(synced, "OpeningA"));
        door.GetComponent<Animator>().Play("IdleOpenedA");
        door.SwitchDoorOpenRelative(false);
        Assert.True(Is(door, "ClosingA") && Is(synced, "ClosingA"));
    }

    [Fact]
    public void LampsSwitchLightsAnimationsEmissionAndAmbientDarkerInDarkerMode()
    {
        var lamps = Add<LampsManager>("ScriptsHolderGO");
        var lamp = Add<Animator>("Lamp");
        var bulb = Add<Light>("Bulb");
        bulb.transform.parent = lamp.transform;
        lamps.m_lamps = new List<GameObject> { lamp.gameObject };
        lamps.m_sharedLampsMaterial = new Material();
        lamps.m_brightGradient.colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.black, 1) };
        // The darker and dark gradients each have a single key, so they give that one colour at
        // every time: gray when lit in darker mode, and red when the lamps are off.
        lamps.m_darkerGradient.colorKeys = new[] { new GradientColorKey(Color.gray, 0) };
        lamps.m_darkGradient.colorKeys = new[] { new GradientColorKey(Color.red, 0) };
        Frames(1);
        lamps.TurnOn();
        Assert.True(bulb.enabled && Is(lamp, "Light"));
        Assert.Equal(Color.white, lamps.m_sharedLampsMaterial.GetColor("_EmissionColor"));
        // The expected ambient colours are what the bright gradient, white to black, gives at 0,
        // 0.5 and 1. Gray is the halfway colour.
        Assert.Equal((Color.white, Color.gray, Color.black), (RenderSettings.ambientSkyColor, RenderSettings.ambientEquatorColor, RenderSettings.ambientGroundColor));
        lamps.TurnOff();
        Assert.False(bulb.enabled || Is(lamp, "Light"));
        Assert.True(Is(lamp, "Idle"));
        Assert.Equal(Color.black, lamps.m_sharedLampsMaterial.GetColor("_EmissionColor"));
        Assert.Equal(Color.red, RenderSettings.ambientEquatorColor);
        lamps.m_isDarkerMode = true;
        lamps.TurnOn();
        Assert.True(lamps.m_isExtraLightEnabled);
        Assert.Equal(Color.gray, lamps.m_sharedLampsMaterial.GetColor("_EmissionColor"));
        Assert.Equal(Color.gray, RenderSettings.ambientGroundColor);
    }
}

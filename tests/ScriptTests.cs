/*
 * Exercises gameplay helper components one at a time on bare GameObjects made with Add. Each test
 * sets the fields the component needs, advances frames, and asserts on the resulting state or log
 * lines. The music tests share a factory that sets both global volumes to 0.8, so the expected
 * volumes are fractions of that. Other tests cover ads toggling, doll animation and placement,
 * movers, triggers, teleporting, vibration logging, timeline reset, facing targets, and animation
 * on enable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Playables;
using Xunit;

public class ScriptTests : SceneTest
{
    /// <summary>
    /// Two music and four sound sources are attached, then one half-second frame runs so the
    /// manager starts up before any test calls it.
    /// </summary>
    static MusicManager Music()
    {
        var music = Add<MusicManager>("MusicManager");
        music.m_musicList = new List<AudioSource> { Add<AudioSource>("Music0"), Add<AudioSource>("Music1") };
        music.m_soundList = Enumerable.Range(0, 4).Select(i => Add<AudioSource>("Sound" + i)).ToList();
        music.m_globalMusicVolume = 0.8f;
        music.m_globalSoundVolume = 0.8f;
        Frames(1, 0.5f);
        return music;
    }

    [Fact]
    public void MusicManagerPlaysSoundsAtTheirShareOfTheVolumeAndOneTrackAlone()
    {
        var music = Music();
        music.PlaySound1fOnce(0);
        music.PlaySoundHalfOnce(1);
        music.PlaySoundQuarterOnce(2);
        music.PlaySoundEightOnce(3);
        // Each value is 0.8 times the method's share: 1, 1/2, 1/4 and 1/8.
        Assert.Equal(new[] { 0.8f, 0.4f, 0.2f, 0.1f }, music.m_soundList.Select(s => s.volume));
        Assert.All(music.m_soundList, s => Assert.True(s.isPlaying));
        music.StartPlayMusicAlone(0, 1);
        music.StartPlayMusicAlone(1, 0.5f);
        Assert.False(music.m_musicList[0].isPlaying);
        Assert.True(music.m_musicList[1].isPlaying);
        // Starting track 1 alone stops track 0. Its volume 0.4 is the 0.5 argument times the 0.8
        // global music volume, and the playing id becomes 1.
        Assert.Equal((1, 0.4f), (music.m_musicIdPlay, music.m_musicList[1].volume));
        music.StopAllSounds();
        music.StopAllMusic();
        Assert.All(music.m_soundList.Concat(music.m_musicList), s => Assert.False(s.isPlaying));
        // Once all music stops, the playing id is expected to go back to -1.
        Assert.Equal(-1, music.m_musicIdPlay);
    }

    [Fact]
    public void MusicFadesInOverThreeSecondsAndOutWithoutSilencingTheSounds()
    {
        var music = Music();
        music.StartPlayMusicAlonePattern3sec(0);
        Frames(2, 0.5f);
        // Volumes are compared to four decimal places because the fade steps in half-second
        // frames.
        Assert.Equal(0.4f, music.m_musicList[0].volume, 4);
        Frames(4, 0.5f);
        Assert.Equal(0.8f, music.m_musicList[0].volume, 4);

        music.PlaySound1fOnce(0);
        music.StopAllMusicFrom1To0(2);
        Frames(1, 0.5f);
        Assert.Equal(0.4f, music.m_musicList[0].volume, 4);
        Frames(3, 0.5f);
        Assert.False(music.m_musicList[0].isPlaying);
        Assert.Equal(0, music.m_musicList[0].volume);
        // A sound started before the fade-out keeps 0.8, so the fade touches only music. The faded
        // track stops with volume 0.
        Assert.Equal(0.8f, music.m_soundList[0].volume);

        music.StartPlayMusicAlone(0, 1);
        music.StopAllMusicFrom1To0(2);
        Frames(1, 0.5f);
        // A new track starts while the earlier fade-out is still running. It must keep playing at
        // the full 0.8, so the pending fade must not stop or lower it.
        music.StartPlayMusicAlone(1, 1);
        Frames(4, 0.5f);
        Assert.True(music.m_musicList[1].isPlaying);
        Assert.Equal(0.8f, music.m_musicList[1].volume);
    }

    [Fact]
    public void AdsSpecificThingsSwitchTogether()
    {
        var ads = Add<AdsSpecificThings>("ScriptsHolderGO");
        ads.m_adsSpecificThings = new List<GameObject> { new GameObject("Banner"), new GameObject("Badge") };
        // One frame lets the component start before Instance is used, and Instance is expected to
        // reach this object's list.
        Frames(1);
        AdsSpecificThings.Instance.DeactivateAdsSpecific();
        Assert.All(ads.m_adsSpecificThings, go => Assert.False(go.activeSelf));
        AdsSpecificThings.Instance.ActivateAdsSpecific();
        Assert.All(ads.m_adsSpecificThings, go => Assert.True(go.activeSelf));
    }

    [Fact]
    public void DollPlaysItsAnimationAndIsPlacedAtATransform()
    {
        var doll = Add<DollManipulator>("DollManipulator");
        doll.m_dollAnimator = Add<Animator>("Doll");
        doll.m_dollTr = doll.m_dollAnimator.transform;
        var place = new GameObject("Place").transform;
        place.position = new Vector3(1, 2, 3);
        place.rotation = Quaternion.Euler(new Vector3(0, 90, 0));
        doll.PlayAnimation("Crawl");
        doll.PlaceDollAt(place);
        // Both calls take effect at once: the state and the pose are checked without advancing a
        // frame.
        Assert.True(Is(doll.m_dollAnimator, "Crawl"));
        Assert.Equal((place.position, place.rotation), (doll.m_dollTr.position, doll.m_dollTr.rotation));
    }

    [Fact]
    public void MovesReachTheirEndAndARepeatedForwardMoveStartsFromTheFirstStart()
    {
        var mover = Add<MoveAndDoActionAtEnd>("Mover");
        mover.m_useForwardDirection = true;
        mover.m_distance = 2;
        mover.m_speed = 2;
        var ends = new List<string>();
        mover.onEndPositionReachedEvent.AddListener(() => ends.Add("end"));
        Frames(1);
        for (int i = 0; i < 2; i++)
        {
            mover.MakeMove(0);
            Frames(10);
            // Distance 2 at speed 2 lands within ten frames. A z of 2 on the second run shows the
            // repeated forward move restarts from the first start instead of adding another 2.
            Assert.Equal(2, mover.transform.position.z, 1);
        }
        mover.m_useRelativeDestinationOffset = true;
        mover.m_relativeDestinationOffset = new Vector3(1, 0, 0);
        mover.MakeMove(0);
        Frames(10);
        // The relative offset takes over from the forward move, and the mover is expected to end
        // at x = 1.
        Assert.Equal(1, mover.transform.position.x, 1);
        Assert.Equal(new[] { "end", "end", "end" }, ends);

        mover.m_useRelativeDestinationOffset = mover.m_useForwardDirection = false;
        var move = new MoveAndDoActionAtEnd.MoveAndDoActionData { m_from = new Vector3(0, 5, 0), m_to = new Vector3(0, 6, 0), m_speed = 2, onEndPositionReachedEvent = new UnityEvent() };
        move.onEndPositionReachedEvent.AddListener(() => ends.Add("listed end"));
        mover.m_moves = new List<MoveAndDoActionAtEnd.MoveAndDoActionData> { move };
        // With both flags off, MakeMove(0) takes entry 0 of m_moves. It goes from that entry's
        // m_from to its m_to and raises that entry's event last.
        mover.MakeMove(0);
        Frames(10);
        Assert.Equal(6, mover.transform.position.y, 1);
        Assert.Equal("listed end", ends[^1]);
    }

    [Fact]
    public void TriggerFiresOnEnterAndItsDelayedEventAfterTheDelayOrAtOnce()
    {
        var trigger = Add<TriggerScript>("Trigger");
        trigger.m_delay = 0.25f;
        var events = new List<string>();
        trigger.onTriggerEnterEvent.AddListener(() => events.Add("enter"));
        trigger.onTriggerEnterDelayedEvent.AddListener(() => events.Add("delayed"));
        var onEnable = Add<DoOnEnable>("OnEnable");
        onEnable.onEnableEvent.AddListener(() => events.Add("enabled"));
        Frames(1);
        var player = Add<CharacterController>("Player");
        // SendMessage calls the enter handler directly with the character controller as the
        // collider, so no physics step is needed.
        trigger.gameObject.SendMessage("OnTriggerEnter", player);
        Frames(2);
        // The enter event fires at once, but the delayed one must not fire within the next two
        // frames.
        Assert.Equal(new[] { "enabled", "enter" }, events);
        Frames(1);
        Assert.Equal("delayed", events[^1]);
        trigger.m_delay = 0;
        trigger.gameObject.SendMessage("OnTriggerEnter", player);
        // With a zero delay both events fire within the same call.
        Assert.Equal(new[] { "enter", "delayed" }, events.TakeLast(2));
        onEnable.gameObject.SetActive(false);
        onEnable.gameObject.SetActive(true);
        // Disabling and re-enabling raises the enable event a second time.
        Assert.Equal(2, events.Count(e => e == "enabled"));
    }

    [Fact]
    public void TeleportKeepsTheOffsetAndRestoresCameraSmoothingAfterOneStep()
    {
        var teleport = Add<TeleportScript>("Teleport", new Vector3(10, 0, 0));
        teleport.m_bindedTeleportTr = new GameObject("Target").transform;
        teleport.m_bindedTeleportTr.position = new Vector3(0, 0, 50);
        teleport.m_cameraLook = Add<FP_CameraLook>("Camera");
        teleport.m_cameraLook.Smooth = 5;
        var player = Add<CharacterController>("Player", new Vector3(9, 0, 1));
        Frames(1);
        teleport.gameObject.SendMessage("OnTriggerEnter", player);
        // The player sits (-1, 0, 1) from the teleport at (10, 0, 0). Adding that offset to the
        // target (0, 0, 50) gives (-1, 0, 51).
        Assert.Equal(new Vector3(-1, 0, 51), player.transform.position);
        Assert.Equal(0, teleport.m_cameraLook.Smooth);
        Frames(1);
        // Smoothing is 0 for the jump itself, and after one frame the test expects 25.
        Assert.Equal(25, teleport.m_cameraLook.Smooth);
    }

    [Fact]
    public void VibratorVibratesNowLaterAsAHapticAndWhileInTheVibrateState()
    {
        var vibrator = Add<VibratorAdapter>("Vibrator");
        Frames(1);
        vibrator.Vibrate(30);
        vibrator.Haptic(4);
        vibrator.Vibro60ms(0.15f);
        vibrator.Vibro120ms(0);
        Frames(2);
        vibrator.m_animator = vibrator.gameObject.AddComponent<Animator>();
        vibrator.m_animator.Play("Vibrate");
        Frames(2);
        // Vibrate and Haptic log at once. The 120 ms call with no delay logs before the 60 ms one
        // delayed by 0.15. Then each of the two frames in the Vibrate state logs 50 ms.
        Assert.Equal(new[] { "30 ms", "haptic LightImpact", "120 ms", "60 ms", "50 ms", "50 ms" }, Lines().Select(l => l.Replace("Vibration: ", "")));
    }

    [Fact]
    public void TimelineResetStopsRewindsAndPlaysOnAwake()
    {
        var reset = Add<TimeLineReset>("Timeline");
        reset.m_director = reset.gameObject.AddComponent<PlayableDirector>();
        reset.m_director.playOnAwake = false;
        reset.m_director.Play();
        reset.m_director.time = 4;
        reset.ResetTimeline();
        // The director is expected to end paused at time 0 with playOnAwake turned back on.
        Assert.Equal((PlayState.Paused, 0d, true), (reset.m_director.state, reset.m_director.time, reset.m_director.playOnAwake));
    }

    [Fact]
    public void LookAtTargetAndTheCameraRotatorFaceTheirTargets()
    {
        var look = Add<LookAtTarget>("Eyes");
        look.m_target = new GameObject("Target").transform;
        look.m_target.position = new Vector3(2, 3, 6);
        var camera = Add<Camera>("Main Camera", new Vector3(0, 0, 10));
        camera.gameObject.tag = "MainCamera";
        var rotator = Add<ToMainCameraRotator>("Sign", new Vector3(0, 0, 9.5f));
        var canvas = Add<Canvas>("Canvas");
        canvas.transform.parent = rotator.transform;
        canvas.enabled = false;
        Frames(1);
        // The eyes sit at the origin, so facing the target means forward points along (2, 3, 6).
        Assert.True(Vector3.Angle(look.transform.forward, new Vector3(2, 3, 6)) < 0.1f);
        Assert.True(canvas.enabled);
        // The sign at z 9.5 faces +z, toward the camera at z 10, and its canvas is switched on.
        Assert.True(Vector3.Angle(rotator.transform.forward, Vector3.forward) < 0.1f);
        rotator.transform.position = new Vector3(0, 0, 8.5f);
        Frames(1);
        // Moving the sign from 0.5 to 1.5 units from the camera switches the canvas off.
        Assert.False(canvas.enabled);
    }

    [Fact]
    public void SelfPlayAnimationPlaysItsStateOncePerEnable()
    {
        var self = Add<SelfPlayAnimation>("Doll");
        var animator = self.gameObject.AddComponent<Animator>();
        animator.Play("Idle");
        self.m_animationName = "Wave";
        Frames(1);
        Assert.True(Is(animator, "Wave"));
        animator.Play("Idle");
        Frames(1);
        // The state is played once per enable: after the animator is set back to Idle, later
        // frames leave it there.
        Assert.True(Is(animator, "Idle"));
        self.gameObject.SetActive(false);
        self.gameObject.SetActive(true);
        Frames(1);
        // Re-enabling the object plays Wave again.
        Assert.True(Is(animator, "Wave"));
    }
}

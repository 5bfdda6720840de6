/*
 * Plays music tracks and sound effects from inspector lists through a singleton found on the
 * object named MusicManager. Starting a track stops all others and any running fade, then either
 * plays at once or ramps the volume up over time; fade-outs lower every track and then stop them.
 * Volumes are scaled by global music and sound factors, and m_musicVolumeOrigin keeps the unscaled
 * level last applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// When set, Awake skips registration and duplicate removal for this copy.
    /// </summary>
    public bool m_isUnsingletoned;

    static MusicManager _instance;
    public static MusicManager Instance {
        get {
            if (_instance == null)
            {
                Init();
            }
            return _instance;
        }
        private set {
            _instance = value;
        }
    }


    public List<AudioSource> m_musicList;
    public List<AudioSource> m_soundList;

    /// <summary>
    /// Index of the track playing, or -1 when none has been started or all were stopped.
    /// </summary>
    public int m_musicIdPlay;

    public float m_musicVolumeOrigin;

    public float m_globalMusicVolume;
    public float m_globalSoundVolume;

    void Awake()
    {
        if(m_isUnsingletoned)
        {
            return;
        }

        if (_instance == null)
        {
            Init();
        } 
        else if (_instance != this) 
        {
            Destroy(gameObject);
        }
    }

    static void Init ()
    {

        // If no object with that name exists, _instance stays null and Instance returns null.
        if(GameObject.Find("MusicManager") != null)
        {
            _instance = GameObject.Find("MusicManager").GetComponent<MusicManager>();
            _instance.Initialize();
        }
    }

    void Initialize ()
    {
        m_musicIdPlay = -1;
        enabled = true;
    }

    public void PlaySound1fOnce(int id)
    {
        m_soundList[id].Play();
        // Volume is set right after Play, scaled by the global sound factor; the variants below
        // use a half, a quarter and an eighth of it.
        m_soundList[id].volume = m_globalSoundVolume;
    }

    public void PlaySoundHalfOnce(int id)
    {
        m_soundList[id].Play();
        m_soundList[id].volume = m_globalSoundVolume * 0.5f;
    }

    public void PlaySoundQuarterOnce(int id)
    {
        m_soundList[id].Play();
        m_soundList[id].volume = m_globalSoundVolume * 0.25f;
    }

    public void PlaySoundEightOnce(int id)
    {
        m_soundList[id].Play();
        m_soundList[id].volume = m_globalSoundVolume * 0.125f;
    }

    public void StartPlayMusicAlone(int id, float volume)
    {
    	StopAllMusic();
        // A running fade would override the new track's volume and stop it.
        StopAllCoroutines();
        m_musicIdPlay = id;
    	m_musicList[id].Play();
        m_musicList[id].volume = volume * m_globalMusicVolume;
        m_musicVolumeOrigin = volume;
    }

    public void StartPlayMusicAlonePattern3sec(int musicId)
    {
        // Fades the track in from silence to full volume over 3 seconds.
        PlayWithVolume(musicId, 0, 1, 3);
    }

    public void StartPlayMusicAloneHalfVolumePattern3sec(int musicId)
    {
        PlayWithVolume(musicId, 0, 0.5f, 3);
    }

    public void StopAllMusic()
    {
        Debug.Log("Stopped all music");
        m_musicIdPlay = -1;
        foreach(AudioSource aud in m_musicList)
        {
            aud.Stop();
        }
    }

    public void StopAllMusicFromHalfTo0(float seconds)
    {
        StartCoroutine(StopAllMusicFromToCoroutine(seconds, 0.5f, 0));
    }

    public void StopAllMusicFrom1To0(float seconds)
    {
        StartCoroutine(StopAllMusicFromToCoroutine(seconds, 1, 0f));
    }

    IEnumerator StopAllMusicFromToCoroutine(float seconds, float from, float to)
    {
        float timer = seconds;

        // Trace with seconds 2, from 1 to 0: after 1 second the percentage is 0.5, so every track
        // is at half the global music volume.
        float delta = from - to;

        while(timer > 0)
        {
            // Clamping keeps the timer from going below zero on a long frame, so the last step
            // lands exactly on the end volume.
            timer = Mathf.Clamp(timer - Time.deltaTime, 0, seconds);
            float percentage = timer/seconds;

            foreach(AudioSource aud in m_musicList)
            {
                aud.volume = (to + delta * percentage) * m_globalMusicVolume;
            }

            m_musicVolumeOrigin = to + delta * percentage;
            yield return new WaitForFixedUpdate();
        }

        // Every music source ends at the end volume.
        foreach(AudioSource aud in m_musicList)
        {
            if(aud != null)
            {
                aud.volume = to * m_globalMusicVolume;
            }
        }

        // After the fade, the origin is set back to the start level and every track is stopped.
        m_musicVolumeOrigin = from;
        StopAllMusic();

    }

    public void StopAllSounds()
    {
        foreach(AudioSource aud in m_soundList)
        {
            if(aud != null)
            {
                aud.Stop();
            }
        }
    }

    public void PlayWithVolume(int musicId, float startVolume, float endVolume, float transactionTime)
    {
        StopAllMusic();
        StopAllCoroutines();
        // Stopping coroutines first means only one fade runs at a time.
        StartCoroutine(PlayWithVolumeCoroutine(musicId, startVolume, endVolume, transactionTime));
    }

    IEnumerator PlayWithVolumeCoroutine(int musicId, float startVolume, float endVolume, float transactionTime)
    {
        m_musicList[musicId].Play();
        m_musicIdPlay = musicId;
        float timer = transactionTime;

        while(timer > 0)
        {
            timer = Mathf.Clamp(timer - Time.deltaTime, 0, transactionTime);
            // The percentage rises from 0 to 1: with transactionTime 3 and endVolume 1, after 1.5
            // seconds the track is at half the global music volume.
            float percentage = 1 - timer/transactionTime;

            m_musicList[musicId].volume = (percentage) * endVolume * m_globalMusicVolume;
            m_musicVolumeOrigin = (percentage) * endVolume;
            yield return new WaitForFixedUpdate();
        }
        m_musicList[musicId].volume = endVolume * m_globalMusicVolume;
        m_musicVolumeOrigin = endVolume;
    }
}

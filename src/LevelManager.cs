/*
 * Swaps levels inside one scene: loading a level first unloads the current one, then activates the
 * new level's objects, fires its load event, sets the lamps and door targets, and schedules its
 * delayed events as coroutines on this manager. Objects registered for restart stay hidden when
 * the same level is loaded again and come back when a different level loads. An interstitial is
 * shown on the fourth load and on every third load after it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class LevelManager : MonoBehaviour
{
    static LevelManager _instance;
    public static LevelManager Instance {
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

    public int m_currentLevel;
    public List<LevelData> m_levels;

    public DoorNextLevel m_leftDoor;
    public DoorNextLevel m_rightDoor;

    public TextMeshProUGUI m_debugLevelText;

    public List<GameObject> m_setInactiveOnRestart;

    public int m_countLevelsLoaded;

    void Awake()
    {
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
        _instance = GameObject.Find("ScriptsHolderGO").GetComponent<LevelManager>();
        _instance.Initialize();
    }

    void Initialize ()
    {
        m_countLevelsLoaded = 0;
        enabled = true;
    }

    public void LoadLevel(int level)
    {
        UnloadCurrentLevel();
        StartLevel(level);

        m_countLevelsLoaded++;

        // Trace from 0: loads one to three give 1, 2 and 3; the fourth gives 4, shows the ad and
        // resets to 1, so the next ad comes on the seventh load.
        if(m_countLevelsLoaded > 3)
        {
            m_countLevelsLoaded = 1;
            MyAppodeal.Instance.ShowInterstitional();
        }

        onLoadLevelCalled.Invoke();
    }

    void UnloadCurrentLevel()
    {
        foreach(GameObject go in m_setInactiveOnRestart)
        {
            // Registered objects are reactivated first; StartLevel hides them again only if the
            // same level is reloaded.
            go.SetActive(true);
        }

        // The old level's delayed events are cancelled so they cannot fire in the next level.
        StopAllCoroutines();

        if(GetLevelDataByLevel(m_currentLevel) != null)
        {
            GetLevelDataByLevel(m_currentLevel).UnloadAll();
        }
    }

    public void AddGameObjectToInactiveOnLevelRestart(GameObject go)
    {
        m_setInactiveOnRestart.Add(go);
    }

    void StartLevel(int level)
    {
        if(m_currentLevel != level)
        {
            // Moving to a different level drops the registrations, so those objects stay active.
            m_setInactiveOnRestart.Clear();
        }

        m_currentLevel = level;
        // Find returns null when no entry has this index, and the lines below need a match.
        LevelData levelData = GetLevelDataByLevel(m_currentLevel);

        // Set before LoadAllToLevel, which switches the lamps and reads this flag.
        LampsManager.Instance.m_isDarkerMode = levelData.m_isDarkerLight;

        levelData.LoadAllToLevel();

        foreach(DelayedEvents e in levelData.onDelayedEvents)
        {
            // Each delayed event runs independently, timed from this load.
            StartCoroutine(DoAfterTime(e.m_delay, e.m_onEvent));
        }


        m_leftDoor.nextLevel = levelData.m_leftDoorLevel;
        m_rightDoor.nextLevel = levelData.m_rightDoorLevel;

        m_debugLevelText.text = levelData.name;

        foreach(GameObject go in m_setInactiveOnRestart)
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first entry with a matching index, or null if none.
    /// </summary>
    LevelData GetLevelDataByLevel(int level)
    {
        return m_levels.Find(x => x.m_levelIndex == level);
    }


    //Additional things
    public UnityEvent onLoadLevelCalled;
    public GameObject m_adTime;





    /// <summary>
    /// Inspector-edited description of one level: objects shown while it is active, events on load
    /// and on leaving, delayed events, and the level indices the two doors lead to.
    /// </summary>
    [System.Serializable]
    public class LevelData
    {
        public string name;
        public bool m_isLightOn;
        public bool m_isDarkerLight;
        public int m_levelIndex;
        public List<GameObject> m_onLoadObjects;
        public UnityEvent onLoadEvent;
        public UnityEvent onLevelPassedEvent;
        public List<DelayedEvents> onDelayedEvents;

        public int m_leftDoorLevel;
        public int m_rightDoorLevel;

        public void LoadAllToLevel()
        {
            foreach(GameObject go in m_onLoadObjects)
            {
                go.SetActive(true);
            }
            onLoadEvent.Invoke();
            LampsManager.Instance.TurnLamps(m_isLightOn);
        }

        public void UnloadAll()
        {
            foreach(GameObject go in m_onLoadObjects)
            {
                go.SetActive(false);
            }
            onLevelPassedEvent.Invoke();
        }
    }

    [System.Serializable]
    public class DelayedEvents
    {
        public float m_delay;
        public UnityEvent m_onEvent;

        private DelayedEvents()
        {
        }
    }

    IEnumerator DoAfterTime(float time, UnityEvent e)
    {
        yield return new WaitForSeconds(time);
        e.Invoke();
    }
}

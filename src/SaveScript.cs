/*
 * Keeps one persistent save component, taken from the scene object named SaveModule, and writes
 * the game through LoadSaveScript on pause and quit. The saved rating flag comes from the live
 * rate panel, else from loaded data, else defaults to true.
 */
using UnityEngine;

public class SaveScript : MonoBehaviour
{
    private static SaveScript m_sgtn;
    public static SaveScript Sgtn
    {
        get
        {
            // If no SaveModule object exists, Init sets nothing and this returns null.
            if (m_sgtn == null)
            {
                Init();
            }
            return m_sgtn;
        }
    }

    public static void Init()
    {
        if (m_sgtn == null)
        {
            GameObject go = GameObject.Find("SaveModule");
            if (go != null)
            {
                DontDestroyOnLoad(go);
                m_sgtn = go.GetComponent<SaveScript>();
                m_sgtn.enabled = true;
                // Resetting here makes the first pause callback after Init skip saving.
                m_sgtn.m_isSkippedOnePause = false;
            }
        }
    }

    private void Start()
    {
        // Any SaveScript other than the bound one destroys its whole GameObject, so one survives
        // scene loads.
        if (Sgtn != this)
        {
            Destroy(this.gameObject);
        }
    }


    private void Update()
    {

    }

    private bool m_isSkippedOnePause = false;

    /// <summary>
    /// Runs on both pausing and resuming; every call after the first saves.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (m_isSkippedOnePause)
        {
            SaveTheGame();
        }
        else
        {
            m_isSkippedOnePause = true;
        }
    }

	void OnApplicationQuit()
    {
        SaveTheGame();
    }

    public void SaveTheGame(bool b)
    {
        ClassToBeSaved toBeSaved = new ClassToBeSaved();
        toBeSaved.m_ratingEnabled = b;
        LoadSaveScript.Sgtn.SaveToFile(toBeSaved);
    }

    public void SaveTheGame()
    {
        if (RatePanelScript.Instance != null)
        {
            SaveTheGame(RatePanelScript.Instance.m_isRatingEnabled);
        }
        else
        {
            if (LoadSaveScript.Sgtn.m_isLoaded)
                SaveTheGame(LoadSaveScript.Sgtn.m_loadedData.m_ratingEnabled);
            else
                SaveTheGame(true);
        }
    }
}

using System.IO;
using UnityEngine;

/// <summary>
/// Reads the save file at start and writes it; lives on the kept object named "SaveModule".
/// </summary>
public class LoadSaveScript : MonoBehaviour
{
    private static LoadSaveScript m_sgtn;
    public static LoadSaveScript Sgtn
    {
        get
        {
            if (m_sgtn == null)
            {
                Init();
            }
            return m_sgtn;
        }
    }

    public static void Init()
    {
        GameObject go = GameObject.Find("SaveModule");
        if (go != null)
        {
            DontDestroyOnLoad(go);
            m_sgtn = go.GetComponent<LoadSaveScript>();
        }
    }

    public bool m_isLoaded;
    public ClassToBeSaved m_loadedData;

    static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    private void Start()
    {
        // A second SaveModule arriving with a later scene is not the kept one.
        if (Sgtn != this)
        {
            Destroy(this.gameObject);
            return;
        }

        if (File.Exists(SavePath))
        {
            m_loadedData = JsonUtility.FromJson<ClassToBeSaved>(File.ReadAllText(SavePath));
            m_isLoaded = true;
        }
    }

    public void SaveToFile(ClassToBeSaved toBeSaved)
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(toBeSaved));
    }
}

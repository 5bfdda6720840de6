/*
 * Keeps a single scene-wide instance that shows or hides a configured group of GameObjects
 * together; the instance is the component on the object named ScriptsHolderGO, looked up either on
 * first access or in Awake.
 */
using UnityEngine;
using System.Collections.Generic;


public class AdsSpecificThings : MonoBehaviour
{
    static AdsSpecificThings _instance;
    public static AdsSpecificThings Instance {
        get {
            // The lazy lookup lets callers reach the instance before this component's Awake has
            // run.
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

    public List<GameObject> m_adsSpecificThings;

    void Awake()
    {
        if (_instance == null)
        {
            Init();
        } 
        else if (_instance != this) 
        {
            // A second copy destroys its whole GameObject, not only this component.
            Destroy(gameObject);
        }
    }

    static void Init ()
    {
        _instance = GameObject.Find("ScriptsHolderGO").GetComponent<AdsSpecificThings>();
        _instance.Initialize();
    }


    void Initialize()
    {
        enabled = true;
    }

    

    public void ActivateAdsSpecific()
    {
        foreach (GameObject p in m_adsSpecificThings)
        {
            p.SetActive(true);
        }
    }

    public void DeactivateAdsSpecific()
    {
        foreach (GameObject p in m_adsSpecificThings)
        {
            p.SetActive(false);
        }
    }
}

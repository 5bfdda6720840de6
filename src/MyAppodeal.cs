using UnityEngine;
using AppodealAds.Unity.Api;

/// <summary>
/// Singleton showing the ad network's interstitials, none once the "ads" product is bought.
/// </summary>
public class MyAppodeal : MonoBehaviour
{
    static MyAppodeal _instance;
    public static MyAppodeal Instance {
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
        // Needs an object named ScriptsHolderGO with this component in the scene.
        _instance = GameObject.Find("ScriptsHolderGO").GetComponent<MyAppodeal>();
        _instance.enabled = true;
    }

    public void ShowInterstitional()
    {
        if (PurchaseFreeAds.m_StoreController != null &&
            PurchaseFreeAds.m_StoreController.products.WithID("ads").hasReceipt)
        {
            return;
        }

        Appodeal.show(Appodeal.INTERSTITIAL);
    }
}

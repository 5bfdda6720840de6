/*
 * Keeps one remove-ads store object alive across scene loads and connects it to Unity IAP. Awake,
 * or the Instance getter when first read, finds the object by the name "PurchaseFreeAds", marks it
 * to survive loads and stores its component; any later copy destroys its own object. Start asks
 * Unity IAP to initialise with the single non-consumable product, but only while the static
 * controller is still null. OnInitialized stores the controller, and BuyNonConsumable can start a
 * purchase only after that.
 */
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The remove-ads purchase, non-consumable product "ads". The object is kept across scene loads,
/// so the menu and the game use the same one.
/// </summary>
public class PurchaseFreeAds : MonoBehaviour, IStoreListener
{
    static PurchaseFreeAds _instance;
    public static PurchaseFreeAds Instance {
        get {
            // Stays null when no active object of that name exists, because GameObject.Find skips
            // inactive objects.
            if (_instance == null)
            {
                Init();
            }
            return _instance;
        }
    }

    // Null until the store is initialised.
    public static IStoreController m_StoreController;

    const string kProductIDNonConsumable = "ads";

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
        GameObject go = GameObject.Find("PurchaseFreeAds");
        if (go != null)
        {
            DontDestroyOnLoad(go);
            _instance = go.GetComponent<PurchaseFreeAds>();
        }
    }

    void Start()
    {
        if (m_StoreController == null)
        {
            ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            builder.AddProduct(kProductIDNonConsumable, ProductType.NonConsumable);
            UnityPurchasing.Initialize(this, builder);
        }
    }

    public void BuyNonConsumable()
    {
        if (m_StoreController == null)
        {
            Debug.Log("BuyNonConsumable FAIL: the store is not initialised");
            return;
        }

        Debug.Log("Purchasing product " + kProductIDNonConsumable);
        m_StoreController.InitiatePurchase(kProductIDNonConsumable);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("Store initialised");
        m_StoreController = controller;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.id + " failed: " + failureReason);
    }
}

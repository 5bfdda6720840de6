using UnityEngine;

/// <summary>
/// Singleton holding the player's transform and what the player carries: the key, the photos and
/// the side of the last next-level door used.
/// </summary>
public class PlayerManager : MonoBehaviour
{
    static PlayerManager _instance;
    public static PlayerManager Instance {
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

    // The player's object carries the CharacterController.
    public Transform m_playerTr;
    public bool m_isHaveKey;
    public int m_photos;
    public bool m_isLastInteractedDoorIsLeftCoridor;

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
        _instance = GameObject.Find("ScriptsHolderGO").GetComponent<PlayerManager>();
        _instance.Initialize();
    }

    void Initialize ()
    {
        enabled = true;
    }
}

using UnityEngine;

/// <summary>
/// The rate panel; Instance is the panel while one exists, else null.
/// </summary>
public class RatePanelScript : MonoBehaviour
{
    public static RatePanelScript Instance { get; private set; }

    public bool m_isRatingEnabled = true;

    void Awake()
    {
        Instance = this;
    }
}

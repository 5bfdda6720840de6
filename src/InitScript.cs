/*
 * On start loads whatever level LevelManager currently holds and shows the game canvas; it also
 * offers scene reloads by build index and the ad-removal purchase.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitScript : MonoBehaviour
{
    public GameObject m_enableCanvas;


    // Use this for initialization
    void Start()
    {
        LevelManager.Instance.LoadLevel(LevelManager.Instance.m_currentLevel);
        m_enableCanvas.SetActive(true);
    }

    public void ReloadGame()
    {
        SceneManager.LoadScene(1);
    }
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void CallToPurchaseFreeAds()
    {
        PurchaseFreeAds.Instance.BuyNonConsumable();
    }
}

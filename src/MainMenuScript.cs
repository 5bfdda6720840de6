/*
 * Main menu: starting the game loads scene 1 asynchronously while a slider shows progress and menu
 * objects are hidden, and exiting saves first. Until the game starts, the purchase button is shown
 * only while the ads product has no receipt.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Collections;

public class MainMenuScript : MonoBehaviour
{
    public GameObject m_purchaseButton;

    public GameObject m_sliderGO;
    public GameObject m_light;
    public GameObject m_loadingText;
    public List<GameObject> m_disableToo;

    public Slider m_slider;

    public bool m_off;

    public void Exit()
    {
    	SaveScript.Sgtn.SaveTheGame();
        Application.Quit();
    }

    public void StartGame()
	{
        // StartCoroutine runs the coroutine up to its first yield at once, so the slider reset
        // below overwrites that first value until the next frame.
        StartCoroutine(LoadSceneAsync());
        // create and configure the loading progress bar
        m_slider.maxValue = 1f;
        m_slider.minValue = 0f;
        m_slider.value = 0f;

        m_sliderGO.SetActive(true);
        m_light.SetActive(false);
        m_loadingText.SetActive(true);
        m_off = true;

        foreach (GameObject p in m_disableToo)
        {
            p.SetActive(false);
        }
	}

    IEnumerator LoadSceneAsync()
    {
		var async = SceneManager.LoadSceneAsync(1);

        // For example, progress 0.45 sets the slider to 0.5.
        while (!async.isDone)
        {
            // [0, 0.9] > [0, 1]
			m_slider.value = async.progress / 0.9f;
            yield return null;
        }
    }

    public void CallToPurchaseFreeAds()
    {
        PurchaseFreeAds.Instance.BuyNonConsumable();
    }


    void Update()
    {
        // After StartGame the purchase button is left alone.
        if(m_off)
        {
            return;
        }

        if(PurchaseFreeAds.m_StoreController != null)
        {
            if(!PurchaseFreeAds.m_StoreController.products.WithID("ads").hasReceipt) 
            {
                m_purchaseButton.SetActive(true);
            }
            else
            {
                m_purchaseButton.SetActive(false);
            }
        }
    }
}

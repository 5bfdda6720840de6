/*
 * Each frame, once the store controller exists, makes the button clickable only while the product
 * with id ads has no receipt.
 */
using UnityEngine;
using UnityEngine.UI;

public class InactiveIfPurchased : MonoBehaviour 
{
    public Button m_btn;

    void Update() 
    {
        if(PurchaseFreeAds.m_StoreController != null)
        {
            if(!PurchaseFreeAds.m_StoreController.products.WithID("ads").hasReceipt) 
            {
                m_btn.interactable = true;
            }
            else
            {
                m_btn.interactable = false;
            }
        }
    }
}

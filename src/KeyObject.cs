/*
 * Picking up the key vibrates, sets the player's single key flag and hides this object.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;


public class KeyObject : MonoBehaviour 
{
	public void GetKey()
    {
        MMVibrationManager.Vibrate(40);
        PlayerManager.Instance.m_isHaveKey = true;
        gameObject.SetActive(false);
    }
}

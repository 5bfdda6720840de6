/*
 * Level-exit door: it vibrates, turns the player's CharacterController off, loads the door's
 * target level unless the door is marked broken, and turns the controller back on 0.2 seconds
 * later. Which side was used is recorded on the player before the load.
 */
using UnityEngine;
using MoreMountains.NiceVibrations;

using System.Collections;


public class DoorNextLevel : MonoBehaviour 
{
    public int nextLevel;
    public bool m_isLeftDoor;
    public bool m_isDoorBroken;

   public void SetDoorNextLevel(int value)
   {
       nextLevel = value;
   }
   
   public void SetDoorBroken(bool value)
   {
       m_isDoorBroken = value;
   }
   
   public void GoToNextLevel()
   {
       MMVibrationManager.Vibrate(60);
       PlayerManager.Instance.m_playerTr.GetComponent<CharacterController>().enabled = false;
       if(!m_isDoorBroken)
       {
           PlayerManager.Instance.m_isLastInteractedDoorIsLeftCoridor = m_isLeftDoor;
           LevelManager.Instance.LoadLevel(nextLevel);
       }
       StartCoroutine(Reenable());
    }
    
    IEnumerator Reenable()
   {
       yield return new WaitForSeconds(0.2f);
       PlayerManager.Instance.m_playerTr.GetComponent<CharacterController>().enabled = true;
   }
   
}

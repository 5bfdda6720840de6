/*
 * Ends the game at the exit: without the key nothing happens; with it the key is consumed, and
 * five or more photos raise the good ending while fewer raise the bad one.
 */
using UnityEngine;
using UnityEngine.Events;

public class HouseExit : MonoBehaviour 
{
    public UnityEvent onGoodEnd;
    public UnityEvent onBadEnd;

    public void ExitFromHouse()
    {
        if(PlayerManager.Instance.m_isHaveKey)
        {
            PlayerManager.Instance.m_isHaveKey = false;
            if(PlayerManager.Instance.m_photos >= 5)
            {
                GoodEnd();
            } 
            else
            {
                BadEnd();
            }
        }
    }

    void GoodEnd()
    {
        onGoodEnd.Invoke();
    }

    void BadEnd()
    {
        onBadEnd.Invoke();
    }
}

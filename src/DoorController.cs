/*
 * Drives a door's Animator between closed and opened idle states, with a lock that can be
 * bypassed, opened with the player's single key, or cleared after a delay. Toggle calls read the
 * current Animator state by name, so a door that is mid-animation rather than idle ignores the
 * request. The relative variant picks one of two opening directions from the player's facing and
 * mirrors each play onto an optional linked door. After each toggle attempt the interaction event
 * fires, except when the door is in a half-open state.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class DoorController : MonoBehaviour 
{
	/// <summary>
	/// Fetched in Start; SyncWithOtherDoor also reads another door's copy of it.
	/// </summary>
	Animator m_animator;
    public bool m_isDoorLocked;

	public UnityEvent onInterractionEvent;
    public UnityEvent onUnlockedByKeyEvent;

    public DoorController m_syncDoor;

    void Start()
    {
        m_animator = GetComponent<Animator>();
    }

    public void SetLockState(bool state)
    {
        Debug.Log("Set lock state to " + state);
        m_isDoorLocked = state;
    }

    public void SyncWithOtherDoor(DoorController door)
    {
        // Copies the other door's current state by name; if that door is in none of the four
        // listed states, this door is left unchanged.
        if(door.m_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleClosed"))
        {
            m_animator.Play("IdleClosed");
        }
        else if(door.m_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleOpened"))
        {
            m_animator.Play("IdleOpened");
        }
        else if(door.m_animator.GetCurrentAnimatorStateInfo(0).IsName("Closing"))
        {
            m_animator.Play("Closing");
        }
        else if(door.m_animator.GetCurrentAnimatorStateInfo(0).IsName("Opening"))
        {
            m_animator.Play("Opening");
        }
    }

    public void SwitchDoorOpen(bool isIgnoreLock)
    {

        if(isIgnoreLock || !m_isDoorLocked)
        {
            // Half-open states return early, so the interaction event below does not fire either.
            if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("HalfOpening") ||
               m_animator.GetCurrentAnimatorStateInfo(0).IsName("HalfOpened"))
            {
                return;
            }

            if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleClosed"))
            {
                m_animator.Play("Opening");
            }
            else if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleOpened"))
            {
                m_animator.Play("Closing");
            }
        }
        else if(PlayerManager.Instance.m_isHaveKey)
        {
            // A locked door with the key consumes it and unlocks, but stays closed until the next
            // call opens it.
            PlayerManager.Instance.m_isHaveKey = false;
            SetLockState(false);
            onUnlockedByKeyEvent.Invoke();
        }

        if(onInterractionEvent != null)
        {
            onInterractionEvent.Invoke();
        }
    }



    public void SwitchDoorOpenRelative(bool isIgnoreLock)
    {

        if(isIgnoreLock || !m_isDoorLocked)
        {
            if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("HalfOpening") ||
               m_animator.GetCurrentAnimatorStateInfo(0).IsName("HalfOpened"))
            {
                return;
            }

            if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleClosed"))
            {
                // The door's up axis is compared with the player's facing: above 75 degrees plays
                // Opening, otherwise the mirrored OpeningA, so 90 degrees picks Opening and 30
                // picks OpeningA.
                if(Vector3.Angle(transform.up, PlayerManager.Instance.m_playerTr.forward) > 75)
                {
                    m_animator.Play("Opening");
                    if(m_syncDoor != null)
                    {
                        m_syncDoor.m_animator.Play("Opening");
                    }
                }
                else
                {
                    m_animator.Play("OpeningA");
                    if(m_syncDoor != null)
                    {
                        m_syncDoor.m_animator.Play("OpeningA");
                    }
                }
            }
            else if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleOpened"))
            {
                m_animator.Play("Closing");
                if(m_syncDoor != null)
                {
                    m_syncDoor.m_animator.Play("Closing");
                }
            }
            else if(m_animator.GetCurrentAnimatorStateInfo(0).IsName("IdleOpenedA"))
            {
                // Each opening variant closes with its matching clip, and the linked door follows
                // the same clip.
                m_animator.Play("ClosingA");
                if(m_syncDoor != null)
                {
                    m_syncDoor.m_animator.Play("ClosingA");
                }
            }
        }
        else if(PlayerManager.Instance.m_isHaveKey)
        {
            PlayerManager.Instance.m_isHaveKey = false;
            SetLockState(false);
            onUnlockedByKeyEvent.Invoke();
        }

        if(onInterractionEvent != null)
        {
            onInterractionEvent.Invoke();
        }
    }



    public void UnclockDoorAfterTime(float time)
    {
        // Runs as a coroutine on this component, so it is cancelled if its GameObject is
        // deactivated or destroyed before the delay ends.
        StartCoroutine(DoAfterTime(time, () => 
            {
                SetLockState(false);
            }));
    }

    IEnumerator DoAfterTime(float time, UnityAction action)
    {
        yield return new WaitForSeconds(time);
        action.Invoke();
    }
}

/*
 * Wraps MMVibrationManager for use from events and animations: a vibration of a given duration, a
 * haptic type given as an integer, and delayed pulses of 120 and 60. While the Animator's layer 0
 * is in a state named Vibrate, a 50 vibration is requested every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using MoreMountains.NiceVibrations;

public class VibratorAdapter : MonoBehaviour
{
    public UnityAction action;
    public Animator m_animator;


    public void Update()
    {
        if (m_animator != null)
        {
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Vibrate"))
            {
                Vibrate(50);
            }
        }
    }

    public void Vibrate(int duration)
    {
        MMVibrationManager.Vibrate(duration);
    }

    public void Haptic(int type)
    {
        // The integer must match a HapticTypes value.
        MMVibrationManager.Haptic((HapticTypes)type);
    }

    /// <summary>
    /// Delay is in seconds; each call starts its own coroutine, so calls overlap rather than
    /// replace each other.
    /// </summary>
    public void Vibro120ms(float delay)
    {
        StartCoroutine(Vibro120msIE(delay));
    }
    private IEnumerator Vibro120msIE(float delay)
    {
        yield return new WaitForSeconds(delay);
        Vibrate(120);
    }

    public void Vibro60ms(float delay)
    {
        StartCoroutine(Vibro60msIE(delay));
    }
    private IEnumerator Vibro60msIE(float delay)
    {
        yield return new WaitForSeconds(delay);
        Vibrate(60);
    }

}

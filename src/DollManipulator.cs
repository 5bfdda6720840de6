/*
 * Lets events drive a doll: play an Animator state by name, or snap the doll to another
 * transform's world position and rotation.
 */
using MoreMountains.NiceVibrations;
using UnityEngine;

public class DollManipulator : MonoBehaviour
{
    public Transform m_dollTr;
    public Animator m_dollAnimator;

    public void PlayAnimation(string animation)
    {
        m_dollAnimator.Play(animation);
    }

    public void PlaceDollAt(Transform go)
    {
        m_dollTr.position = go.position;
        m_dollTr.rotation = go.rotation;
    }
}

/*
 * Plays a named Animator state once each time the object is enabled, unless that state is already
 * current on layer 0.
 */
using UnityEngine;

public class SelfPlayAnimation : MonoBehaviour
{
    public string m_animationName;
    private Animator m_animator;
    public bool m_isPlaying = false;

    private void OnEnable()
    {
        // Clearing the flag on re-enable makes Update start the state again.
        m_isPlaying = false;
    }

    private void Start()
    {
        m_isPlaying = false;
        m_animator = GetComponent<Animator>();
        // This check stops Update from restarting a state that is already running.
        if (m_animator.GetCurrentAnimatorStateInfo(0).IsName(m_animationName))
        {
            m_isPlaying = true;
        }
    }


    private void Update()
    {
        if (m_isPlaying == false)
        {
            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName(m_animationName) == false)
            {
                m_animator.Play(m_animationName);
                m_isPlaying = true;
            }
        }
    }
}

/*
 * Counts a timer down while the object is rendered by a camera, or while it is not if
 * m_isTriggerOnWatch is off, and fires onWatchedEvent once when the timer drops below zero. Unless
 * m_isIgnoreRaycast is set, time counts only on frames where a 50-unit ray from the offset origin
 * toward the player first hits an object whose name contains Player. The timer is never reset, so
 * separate sightings add up.
 */
using UnityEngine;
using UnityEngine.Events;

public class WatchingScript : MonoBehaviour
{
    public bool m_isIgnoreRaycast = false;
    public Vector3 m_heightOffset = new Vector3(0, 0.9f, 0);

    public bool m_isTriggerOnWatch;
    public float m_watchTimeToActivate;

    public bool m_isTimerStarted = false;
    public float m_timer;

    public bool m_isTriggered = false;
    public UnityEvent onWatchedEvent;

    void Start()
    {
        // Example: 2 seconds at 60 fps needs about 121 counted frames, because the timer must fall
        // strictly below zero.
        m_timer = m_watchTimeToActivate;
    }

    void OnBecameVisible()
    {
        if (m_isTriggerOnWatch)
        {
            m_isTimerStarted = true;
        }
        else
        {
            m_isTimerStarted = false;
        }
    }

    void OnBecameInvisible()
    {
        if (m_isTriggerOnWatch)
        {
            m_isTimerStarted = false;
        }
        else
        {
            m_isTimerStarted = true;
        }
    }

    void Update()
    {
        if ((!m_isTriggered) && (m_isTimerStarted))
        {
            if (m_isIgnoreRaycast)
            {
                m_timer -= Time.deltaTime;
            }
            else
            {
                Ray ray = new Ray(transform.position + m_heightOffset, (PlayerManager.Instance.m_playerTr.position - transform.position - m_heightOffset).normalized);
                RaycastHit hit;

                Debug.DrawRay(ray.origin, ray.direction * 50, Color.red, 1f);
                if (Physics.Raycast(ray, out hit, 50))
                {
                    if (hit.collider.gameObject.name.Contains("Player"))
                    {
                        m_timer -= Time.deltaTime;
                    }
                }
            }

            if (m_timer < 0)
            {
                m_isTriggered = true;
                onWatchedEvent.Invoke();
            }

        }
    }
}

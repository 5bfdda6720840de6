/*
 * Raises one event as soon as something enters the trigger and a second one after m_delay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TriggerScript : MonoBehaviour
{
    public UnityEvent onTriggerEnterEvent;
    public UnityEvent onTriggerEnterDelayedEvent;

    public float m_delay = 0;

    private void OnTriggerEnter(Collider other)
    {
        onTriggerEnterEvent.Invoke();
        // Starting a coroutine on an inactive object fails, and an immediate listener may have
        // deactivated it.
        if (gameObject.activeInHierarchy)
            StartCoroutine(AfterTimeCoroutine());
    }

    private IEnumerator AfterTimeCoroutine()
    {
        float time = m_delay;
        while (time > 0)
        {
            // Frame time is subtracted once per fixed step; with m_delay 0 the delayed event fires
            // at once.
            time -= Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }
        onTriggerEnterDelayedEvent.Invoke();
    }
}

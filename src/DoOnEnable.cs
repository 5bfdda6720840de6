/*
 * Fires a configurable event each time this GameObject or component becomes enabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoOnEnable : MonoBehaviour 
{
    public UnityEvent onEnableEvent;

    private void OnEnable()
    {
        onEnableEvent.Invoke();
    }
}

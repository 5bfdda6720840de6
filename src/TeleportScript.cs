/*
 * Moves whatever enters this trigger to the same offset around a linked transform, with camera
 * smoothing off for one physics step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportScript : MonoBehaviour
{
    public Transform m_bindedTeleportTr;
    public FP_CameraLook m_cameraLook;

    private void OnTriggerEnter(Collider other)
    {
        m_cameraLook.Smooth = 0;

        Vector3 difference = transform.position - other.transform.position;

        // Example: entering 1 unit left of this pivot lands 1 unit left of the linked one.
        other.transform.position = m_bindedTeleportTr.position - difference;

        StartCoroutine(SmoothBackCoroutine());
    }

    private IEnumerator SmoothBackCoroutine()
    {
        yield return new WaitForFixedUpdate();

        m_cameraLook.Smooth = 25;
    }
}

using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public Transform m_target;

    // Update is called once per frame
    void Update ()
    {
        transform.LookAt(m_target);
    }
}

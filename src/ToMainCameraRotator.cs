/*
 * Shows a child canvas and turns this object toward the main camera only while the camera is
 * within one unit; otherwise it hides the canvas.
 */
using UnityEngine;

public class ToMainCameraRotator : MonoBehaviour
{
    private Camera _cam;
    private Canvas _can;

    // Use this for initialization
    private void Start()
    {
        // Needs an object tagged MainCamera that has a Camera.
        _cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        _can = GetComponentInChildren<Canvas>();
	}
	
	// Update is called once per frame
	private void Update()
    {
        if (Vector3.Distance(transform.position, _cam.transform.position) < 1f)
        {
            _can.enabled = true;
            transform.LookAt(_cam.transform.position);
        }
        else
        {
            _can.enabled = false;
        }
	}
}

/*
 * Tilts the camera around its starting rotation from the device accelerometer, smoothing first the
 * target angles and then the rotation so small shakes do not jerk the view.
 */
using UnityEngine;

public class CameraMenu : MonoBehaviour
{
    public Vector2 rotAngle;

    Vector3 angle;
    Vector3 tempAngle;

    Quaternion startRot;

	void Start ()
    {
        startRot = transform.rotation;
        tempAngle = startRot.eulerAngles;
	}
	
	void Update ()
    {
        angle.x = Input.acceleration.y * rotAngle.y;
        angle.y = Input.acceleration.x * rotAngle.x;

        tempAngle = Vector3.Slerp(tempAngle, angle + startRot.eulerAngles, Time.deltaTime * 5);

        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(tempAngle), Time.deltaTime * 7);
    }
}

/*
 * Orbits this object's camera transform around a target. The scroll wheel changes the distance,
 * which never drops below 2. Dragging with either mouse button changes yaw and clamped pitch, and
 * it hides and locks the cursor. A change in distance alone also moves the camera. Presses inside
 * a bottom-left UI zone are ignored.
 */
using System;
using UnityEngine;


public class CFX_MouseOrbit : MonoBehaviour {

	public float distance = 10.0f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;
	
	public GameObject target;
	
	private float x = 0.0f;
	private float y = 0.0f;
	
	private float prevDistance;
	
	void Start ()
	{
		var angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
	}

	void LateUpdate ()
	{
		// One scroll unit changes the distance by 2.
		distance -= Input.GetAxis("Mouse ScrollWheel")*2;

		if (distance < 2)
			distance = 2;

		if (target && (Input.GetMouseButton(0) || Input.GetMouseButton(1)))
		{
			Vector3 position = Input.mousePosition;
            
            float dpiScale = 1;
            if (Screen.dpi < 1)
                dpiScale = 1;
            if (Screen.dpi < 200)
                dpiScale = 1;
            else
                dpiScale = Screen.dpi / 200f;

            // The zone is 380 by 250 pixels and grows above 200 dpi, so at 400 dpi it is 760 by
            // 500. Returning also skips the cursor reset and the distance update for this frame.
            if (position.x < 380*dpiScale && Screen.height - position.y < 250*dpiScale) //UI touch zone
				return;

			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;

			x += Input.GetAxis ("Mouse X")*xSpeed*0.02f;
			y -= Input.GetAxis ("Mouse Y")*ySpeed*0.02f;

			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 cameraPosition = rotation * new Vector3(0.0f, 0.0f, -distance) + target.transform.position;
			
			transform.rotation = rotation;
			transform.position = cameraPosition;
		}
		else
		{
			Cursor.visible = true;
			Cursor.lockState = CursorLockMode.None;
		}

		// prevDistance starts at 0 and distance is at least 2, so the first frame with a target
		// places the camera. After that, only a change above 0.001 moves it.
		if (target && Math.Abs(prevDistance - distance) > 0.001f)
		{
			prevDistance = distance;
		
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 cameraPosition = rotation * new Vector3(0.0f, 0.0f, -distance) + target.transform.position;
			
			transform.rotation = rotation;
			transform.position = cameraPosition;
		}
	}
	
	/// <summary>
	/// Wraps the angle by one turn first, so -370 becomes -10, which then stays inside the clamp
	/// range of -20 to 80.
	/// </summary>
	static float ClampAngle (float angle,float min,float max)
	{
		if (angle < -360)
			angle += 360;

		if (angle > 360)
			angle -= 360;

		return Mathf.Clamp (angle, min, max);
	}
}

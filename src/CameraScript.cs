/*
 * Orbits the camera on a radius-2 circle in the horizontal plane around the world origin while the
 * right mouse button is held, and turns it with the mouse.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {
    float theta;
	float phi;
	// Use this for initialization
	void Start () {
        // A theta of -π/2 maps to the orbit point (2·cos, 0, 2·sin) = (0, 0, -2).
        theta = - Mathf.PI / 2;
		phi = 0;
	}
	
	// Update is called once per frame
	void Update () {
        float mouseX = Input.GetAxisRaw("Mouse X") * 5.0f;
        float mouseY = Input.GetAxisRaw("Mouse Y") * 5.0f;
        
        if (Input.GetMouseButton(1)) {
            transform.Rotate(new Vector3(0, -mouseX, 0), Space.World);
            transform.Rotate(new Vector3(-mouseY, 0, 0));
            theta += Mathf.Deg2Rad * mouseX;
            phi += Mathf.Deg2Rad * mouseY;
            
            if (phi > 360) {
                phi = 360;
            }
            if (phi < 0) {
                phi = 0;
            }
            theta %= 360;
            transform.position = new Vector3(2 * Mathf.Cos(theta), 0, 2* Mathf.Sin(theta));  
        }
        
	
	}
}

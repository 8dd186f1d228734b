using UnityEngine;

public class CamZoom : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // localPosition.z is negative: the camera sits behind its parent and zoom moves it along
        // local z.
        // Zoom in only while z is below -1, in 0.2 steps, so it stops near -1.
        if (transform.localPosition.z < -1 && Input.GetAxis ("Mouse ScrollWheel") > 0) { // forward
            transform.localPosition += new Vector3(0, 0, 0.2f);
        }
    	// Zoom out only while z is above -10, so the camera stays within about -10 to -1.
    	if (transform.localPosition.z > -10 && Input.GetAxis ("Mouse ScrollWheel") < 0) { // back
            transform.localPosition += new Vector3(0, 0, -0.2f);
        }
        
	
	}
}

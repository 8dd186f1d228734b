using UnityEngine;

public class CamPhiScript : MonoBehaviour {
    public float sens = 5.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Raw input has no smoothing, so rotation follows the mouse directly, scaled by sens.
        float mouseY = Input.GetAxisRaw("Mouse Y") * sens;
        
        
        // Pitch changes only while the right mouse button is held.
        if (Input.GetMouseButton(1)) {
            transform.Rotate(new Vector3(-mouseY, 0, 0));
        }
        
        
	
	}
}

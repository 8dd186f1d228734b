using UnityEngine;

public class CamThetaScript : MonoBehaviour {
    
    public GameObject go;
    public float sens = 5.0f;
	// Use this for initialization
	void Start () {
        // Overwrites any inspector assignment of go with this object.
        go = gameObject;
        
        // Starts the view turned 90 degrees about the vertical axis.
        transform.Rotate(new Vector3(0, 90, 0));
	}
	
	// Update is called once per frame
	void Update () {
	    // The two negations cancel, so yaw turns the same way as the mouse moves.
	    float mouseX = Input.GetAxisRaw("Mouse X") * -sens;
        
        if (Input.GetMouseButton(1)) {
            transform.Rotate(new Vector3(0, -mouseX, 0));
            
        }
	
	}
}

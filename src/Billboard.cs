using UnityEngine;

public class Billboard : MonoBehaviour {
    
	private Camera m_Camera;
    private Vector3 up;
	// Use this for initialization
	void Start () {
		m_Camera = Camera.main;
        
	}
	
	// Update is called once per frame
	void Update () {
        
        // Turns the object towards the camera each frame so it always faces the viewer.
        transform.LookAt(m_Camera.transform, Vector3.up);
	
	}
}

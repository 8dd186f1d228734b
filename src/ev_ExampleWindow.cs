using UnityEngine;

public class ev_ExampleWindow :  MonoBehaviour {
    public Event parentEvent;
    /// <summary>
    /// Centred horizontally on the screen size read when the component is created; a later resize
    /// does not move it.
    /// </summary>
    private Rect windowRect0 = new Rect (Screen.width / 2 - 100, Screen.height / 2 - 160, 200, 320);	
    void OnGUI() {
        // Window ID 0 is shared by every window script here, so two open at once compete for the
        // same ID.
        windowRect0 = GUI.Window (0, windowRect0, DoMyWindow, "My Window");
    }
    void DoMyWindow (int windowID) {

        GUI.Label(new Rect(10, 20, 160,20), "Message!");
        if (GUI.Button(new Rect(10, 46, 180,20), "Hello World")) {
            print ("Got a click in window "+windowID);
            // Destroying the host object closes the window; nothing else removes it.
            Destroy(gameObject);
        }
        
        GUI.DragWindow(new Rect (0, 0, 10000, 10000));  // Lets the window be moved around the screen.
    }
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

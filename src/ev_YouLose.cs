/*
 * Shows a draggable lose window with the date reached and the pyramid count, and loads the level
 * named Scene when New Game? is pressed.
 */
using UnityEngine;

public class ev_YouLose :  MonoBehaviour {
    public Event parentEvent;
    private Rect windowRect = new Rect (Screen.width / 2 - 100, Screen.height / 2 - 160, 200, 200);
    /// <summary>
    /// Both strings are shown as they are, and these defaults appear until another object sets
    /// them.
    /// </summary>
    public string surviveDate = "0.0.0.0.0 - 00";
    public string maxPyramids = "1";
	void OnGUI() {
        windowRect = GUI.Window(0, windowRect, DoMyWindow, "You Lose");
    }
    void DoMyWindow (int windowID) {
       
        GUI.Label(new Rect(10, 20, 160, 90), "Your conquest has failed. Your Mayan warriors retreat back under the Earth, to emerge at the end of the next Long Count.");
        GUI.Label(new Rect(10, 100, 160, 50), "You survived until \n"+surviveDate+".");
        GUI.Label(new Rect(10, 135, 160, 30), "You built "+maxPyramids+" pyramids.");
        
        if (GUI.Button(new Rect(10, 170, 180,20), "New Game?")) {
            // The level is loaded by name, so it must match a scene in the build.
            Application.LoadLevel("Scene");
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

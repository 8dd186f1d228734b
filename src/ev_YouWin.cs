using UnityEngine;

public class ev_YouWin :  MonoBehaviour {
    public Event parentEvent;
    private Rect windowRect = new Rect (Screen.width / 2 - 100, Screen.height / 2 - 160, 200, 200);
    /// <summary>
    /// Shown as given; the default appears if the caller never sets it.
    /// </summary>
    public string surviveDate = "0.0.0.0.0 - 00";
	void OnGUI() {
        windowRect = GUI.Window(0, windowRect, DoMyWindow, "You Win");
    }
    void DoMyWindow (int windowID) {
       
        GUI.Label(new Rect(10, 20, 160, 90), "Your conquest has succeeded! Your Mayan warriors have successfully brought about the end of the world.");
        GUI.Label(new Rect(10, 100, 160, 50), "You played until \n"+surviveDate+".");
        
        if (GUI.Button(new Rect(10, 170, 180,20), "New Game?")) {
            // Loading the scene again is the only restart path; the window itself is destroyed
            // along with the scene.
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

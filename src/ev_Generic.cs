/*
 * Draws the draggable decision window for one Event. setParent stores the event and picks a title
 * and message from its type, and OnGUI draws the window each frame. Take Action calls the event's
 * Chosen(1) and closes the window. Ignore only closes it, leaving the event on the globe until its
 * timeout calls Chosen(0).
 */
using UnityEngine;

public class ev_Generic :  MonoBehaviour {
    /// <summary>
    /// Set through setParent. The button checks it before use, so a window outlives its event
    /// without calling into it.
    /// </summary>
    public Event parentEvent;
    /// <summary>
    /// The window is 200 by 170 pixels, centred horizontally, with its top edge 160 pixels above
    /// the screen centre. Screen size is read once, when the component is created.
    /// </summary>
    private Rect windowRect = new Rect (Screen.width / 2 - 100, Screen.height / 2 - 160, 200, 170);
    /// <summary>
    /// These stay empty if setParent is never called, which gives a blank title and body.
    /// </summary>
    private string windowTitle = string.Empty;
    private string windowMessage = string.Empty;

    public void setParent(Event pEvent) {
        parentEvent = pEvent;
        // Each of the twenty event types has a case, so every event gets a title and text.
        switch(parentEvent.type) {
           case Event.TypeOfEvent.PY_NEW:
            windowTitle = "New Pyramid";
            windowMessage = "A new pyramid can be constructed here.";
           break;
           case Event.TypeOfEvent.PY_PLAGUE_KILL:
            windowTitle = "Plague Strikes";
            windowMessage = "Your pyramid is beset by plague.";
           break;
           case Event.TypeOfEvent.PY_RES_KILL:
            windowTitle = "Revolution";
            windowMessage = "The people of earth are besieging your pyramid!";
           break;
           case Event.TypeOfEvent.PY_STONE_KILL:
            windowTitle = "Collapse Immanent";
            windowMessage = "Your pyramid is structurally compromised, and is about to collapse.";
           break;
           case Event.TypeOfEvent.PY_METEOR_KILL:
            windowTitle = "Meteor Inbound";
            windowMessage = "A meteor is about to destroy your pyramid!.";
           break;

           case Event.TypeOfEvent.PLAGUE_NEW:
            windowTitle = "New plague";
            windowMessage = "A new epidemic has begun to spread through your forces.";
           break;
           case Event.TypeOfEvent.PLAGUE_SPREAD:
            windowTitle = "Plague spreading";
            windowMessage = "An epidemic is spreading throughout your forces.";
           break;
           case Event.TypeOfEvent.PLAGUE_WIDESPREAD:
            windowTitle = "Plague widespread";
            windowMessage = "An epidemic is now widespread throughout your forces.";
           break;
           case Event.TypeOfEvent.PLAGUE_CURE:
            windowTitle = "Plague Cure";
            windowMessage = "A possible cure for the epidemic has been found.";
           break;

           case Event.TypeOfEvent.RES_OPENREBELLION:
            windowTitle = "Rebellion";
            windowMessage = "Law and order has broken down, as the people of Earth start openly rioting against your occupation.";
           break;
           case Event.TypeOfEvent.RES_RESISTANCEMEETING:
            windowTitle = "Meeting";
            windowMessage = "A vital meeting of members of the Resistance has been discovered ahead of schedule.";
           break;
           case Event.TypeOfEvent.RES_RESISTANCEATTACK:
            windowTitle = "Attack";
            windowMessage = "The Resistance are attacking one of your facilities.";
           break;
           case Event.TypeOfEvent.RES_COUP:
            windowTitle = "Coup";
            windowMessage = "The Resistance are staging a coup in this country.";
           break;
            case Event.TypeOfEvent.RES_BEGIN:
            windowTitle = "Resistance";
            windowMessage = "A resistance movement has begun.";
           break;
           case Event.TypeOfEvent.RES_ASSASSINATE:
            windowTitle = "Assassinate";
            windowMessage = "A key member of the Resistance will be giving a speech here.";
           break;
           case Event.TypeOfEvent.RES_CRUSH:
            windowTitle = "Crush";
            windowMessage = "A raid at this position could crush the Resistance once and for all.";
           break;

           case Event.TypeOfEvent.STONE_TRAIN:
            windowTitle = "Training Mason";
            windowMessage = "A new stonemason training facility can be constructed here.";
           break;
           case Event.TypeOfEvent.STONE_QUARRY:
            windowTitle = "Quarry";
            windowMessage = "A new quarry can be constructed here, to provide good quality stone for our pyramids.";
           break;
           case Event.TypeOfEvent.STONE_TRAPPED:
            windowTitle = "Trapped";
            windowMessage = "A collapse at the quarry has left some of our stonemasons trapped.";
           break;
           case Event.TypeOfEvent.STONE_PROBLEM:
            windowTitle = "Stone Quality";
            windowMessage = "Stone from one of our quarries was found to be of low quality.";
           break;
        }
    }
    
    
	void OnGUI() {
       // GUI.Window returns the rectangle after any drag, and storing it keeps the window where
       // the player left it.
       windowRect = GUI.Window(0, windowRect, DoMyWindow, windowTitle);
    }
    void DoMyWindow (int windowID) {
       
        // The 80-pixel-high label leaves room for wrapped lines above the first button at y 110.
        GUI.Label(new Rect(10, 20, 160, 80), windowMessage);
        
        if (GUI.Button(new Rect(10, 110, 180,20), "Take Action!")) {
            // Unity's bool test is false for a destroyed event, such as one that timed out while
            // the window was open.
            if(parentEvent) {
                parentEvent.Chosen(1);
            }
            // The window closes even when Chosen(1) did nothing because no logistics were left.
            Destroy(gameObject);
        }
         // Ignore does not call Chosen, so the event stays until its own deadline.
         if (GUI.Button(new Rect(10, 135, 180,20), "Ignore")) {
            Destroy(gameObject);
        }
        
        // Placed after the buttons so they handle their clicks before the drag area takes them.
        GUI.DragWindow(new Rect (0, 0, 10000, 10000));  // Lets the window be moved around the screen.
        
    }
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

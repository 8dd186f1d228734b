/*
 * Keeps an on-screen stack of text messages at the right edge, with the newest at the top. Three
 * parallel lists hold each message and its box and label rectangles at the same index. newMessage
 * appends to all three and recomputes every rectangle, and OnGUI draws them.
 */
using UnityEngine;
using System.Collections.Generic;
public class NotificationTicker : MonoBehaviour {
  
  private List<string> messages;
  private List<Rect> labelrects;
  private List<Rect> boxrects;
  
  /// <summary>
  /// Filling the lists in the constructor lets newMessage work before this object's Start has run.
  /// </summary>
  public NotificationTicker() {
    messages = new List<string>();
    labelrects = new List<Rect>();
    boxrects = new List<Rect>();
  }
  
	// Use this for initialization
	void Start () {
	  Tutorial();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI() {
	  for (int i = messages.Count-1; i >=0; i--) {
	    GUI.Box(boxrects[i], " ");
	    GUI.Label(labelrects[i], messages[i]);
	  }
	  
	}

  public void newMessage(string message) {
    messages.Add(message);
    labelrects.Add(new Rect());
    boxrects.Add(new Rect());
    int y = 1;
    for (int i = messages.Count-1; i >=0; i--) {
      // Each started 45 characters adds a 20-pixel row. A 100-character message gets 1 + 100/45 =
      // 3 rows and a 60-pixel box, and it pushes the next older message down 4 rows.
      int ysize = 1 + (messages[i].Length / 45);
      boxrects[i] = new Rect(Screen.width-310, 20*y, 300, 20*ysize);
      labelrects[i] = new Rect(Screen.width-300, 20*y, 280, 40*ysize);
      y+= ysize + 1;
    }
  }
  
  /// <summary>
  /// The lines are posted in reverse order, so the welcome line, added last, sits at the top.
  /// </summary>
  private void Tutorial() {
    newMessage("Your time controls are at the top of the screen. Click one of the time speeds to begin the game.");
    newMessage("Responding to events requires Logistics. Events not responded to will go away over time. You only have a limited amount of Logistics over time, so choose carefully!");
    newMessage("As time goes on, different events will happen, and will be marked on the globe as white columns. Click on them to respond.");
    newMessage("Hold down the right mouse button to rotate around your view around the globe.");
    newMessage("Your goal is to build six pyramids across the globe, and so establish your dominion over the whole world.");
    newMessage("The date is 21st December 2012. The Mayan Long Count has ended, and your people, the Mayans, are emerging from their endless slumber beneath the Earth.");
    newMessage("Welcome to Conquest Of The Mayans!");

  }
}

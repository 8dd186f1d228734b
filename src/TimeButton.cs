using UnityEngine;

public class TimeButton : MonoBehaviour {
    public int speed;
    private WorldTime worldTime;
	// Use this for initialization
	void Start () {
	   worldTime= (WorldTime)FindObjectOfType(typeof(WorldTime));
	}
	
	// Update is called once per frame
	void Update () {
		
	}
  void OnMouseDown()
  {
    // Clicking the button's collider sets the speed; SpinLight reads the values 1 to 3.
    worldTime.gamespeed = speed;
  }
}

/*
 * Spins the object about its y axis at 15, 45 or 150 degrees per second for game speeds 1, 2 and
 * 3. Any other speed, such as 0, leaves it still.
 */
using UnityEngine;

public class SpinLight : MonoBehaviour {
    private WorldTime worldTime;

	// Use this for initialization
	void Start () {
	    worldTime= (WorldTime)FindObjectOfType(typeof(WorldTime));
	}
	
	// Update is called once per frame
	void Update () {
	    if (worldTime.gamespeed == 1) {
            transform.Rotate(new Vector3(0f, Time.deltaTime*15f, 0));
        }   else if (worldTime.gamespeed == 2) {
	        transform.Rotate(new Vector3(0f, Time.deltaTime*15f*3, 0));
        }   else if (worldTime.gamespeed == 3) {
            transform.Rotate(new Vector3(0f, Time.deltaTime*15f*10, 0));
        }
	
	}
}

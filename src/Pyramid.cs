using UnityEngine;

public class Pyramid : MonoBehaviour {
	public float theta;
	public float phi;

	void Shuffle() {
    	theta = Random.Range(0, 360);
    	phi = Random.Range(0, 180);
	    
	}
	// Use this for initialization
	void Start () {
    	// Same placement rule as Event: (0,0) means unset and gets a random spot.
    	if (theta == 0 && phi == 0) {
    	    Shuffle();
    	}
    	// Event copies its angles into the pyramid before Start runs, so the pyramid lands on the
    	// event's spot.
    	transform.eulerAngles +=   new Vector3(0f, -theta, phi);
	}

	// Update is called once per frame
	void Update () {

	}
	void OnMouseDown()
	{

	}
}

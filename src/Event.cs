/*
 * Represents one clickable event on the globe and resolves it. Start looks up the shared
 * WorldTime, WorldResources and NotificationTicker objects. It picks a random spot when theta and
 * phi are both zero, and it sets a deadline 10 to 33 time units ahead. A click opens an ev_Generic
 * window whose Take Action button calls Chosen(1). If the deadline passes first, Update calls
 * Chosen(0) instead. Chosen rolls an outcome for the event's type, changes the shared counters,
 * the pyramid list or both, posts a ticker message and destroys the event.
 */
using UnityEngine;

public class Event : MonoBehaviour {
	/// <summary>
	/// These angles in degrees place the event: theta turns it about y and phi about z. Both being
	/// zero means no position was given.
	/// </summary>
	public float theta;
	public float phi;
    
    private WorldTime worldTime;
    private WorldResources worldResources;
    private NotificationTicker ticker;
    
    /// <summary>
    /// The deadline is in worldTime.thetime units and is fixed once in Start.
    /// </summary>
    private float endTime;
    /// <summary>
    /// Only the PY_*_KILL cases read this field. When it is unset, or its object has already been
    /// destroyed, those cases do nothing.
    /// </summary>
    public GameObject doomedPyramid; // for use with 1st action option
    
    /// <summary>
    /// Values are grouped by prefix. Each value has its own branch in both arms of Chosen, and its
    /// own title and text in ev_Generic.setParent.
    /// </summary>
    public enum TypeOfEvent {
        // pyramid
        PY_NEW,PY_PLAGUE_KILL,PY_RES_KILL,PY_STONE_KILL,PY_METEOR_KILL,
        // disease
        PLAGUE_NEW,PLAGUE_SPREAD,PLAGUE_WIDESPREAD,PLAGUE_CURE,
        // resistance
        RES_OPENREBELLION, RES_BEGIN, RES_RESISTANCEMEETING, RES_RESISTANCEATTACK, RES_COUP, RES_ASSASSINATE, RES_CRUSH,
        // stonemasonry
        STONE_TRAIN, STONE_QUARRY, STONE_TRAPPED, STONE_PROBLEM
    }
    
    public TypeOfEvent type;
    private Rect windowRect = new Rect(20, 20, 120, 50);
    
    /// <summary>
    /// The int overloads of Random.Range exclude the maximum, so theta is a whole number from 0 to
    /// 359 and phi from 0 to 179.
    /// </summary>
    void Shuffle() {
        theta = Random.Range(0, 360);
        phi = Random.Range(0, 180);
        
    }
    // Use this for initialization
    void Start () {
        // Each lookup returns the first active object of that type. Later code uses all three
        // without checking for null.
        worldTime= (WorldTime)FindObjectOfType(typeof(WorldTime));
        worldResources = (WorldResources)FindObjectOfType(typeof(WorldResources));
        ticker = (NotificationTicker)FindObjectOfType(typeof(NotificationTicker));
        
        // Zero in both angles is taken to mean no position was assigned before Start.
        if (theta == 0 && phi == 0) {
            Shuffle();
        }
        
        // Random.Range(10, 34) on ints yields 10 to 33. With thetime at 100, for example, the
        // event expires somewhere between 110 and 133.
        endTime = worldTime.thetime + Random.Range(10, 34);
        
        
        // This adds to the existing rotation rather than replacing it, turning by -theta about y
        // and phi about z. Pyramid.Start applies the same turn, so a pyramid given these angles
        // lands at the event's spot.
        transform.eulerAngles +=   new Vector3(0f, -theta, phi);
        
	}
	
	// Update is called once per frame
	void Update () {
        
        // Chosen(0) destroys this object and Unity removes it after the frame, so the timeout
        // outcome runs only once.
        if (worldTime.thetime > endTime) {
            Chosen(0);
        }
        
	}
    
    
    /// <summary>
    /// This runs when the event's collider is clicked. Every click builds a fresh window object, so
    /// repeated clicks stack several windows that all point at this event.
    /// </summary>
    void OnMouseDown()
    {
        
        // Open window with two options
        GameObject go = new GameObject();
        ev_Generic window = (ev_Generic)go.AddComponent("ev_Generic");
        
        // The event is handed to the window, which picks its title and text from type and later
        // calls back into Chosen(1).
        window.setParent(this);
        
    }
    
    /// <summary>
    /// An answer of 1 is the player's action and 0 is the timeout; any other value does nothing.
    /// Acting spends logistics and uses its own odds for each type. The timeout uses separate odds,
    /// or does nothing for some types, and always removes the event.
    /// </summary>
    public void Chosen(int answer) {
        if (answer == 1) {
            // With no logistics left, the whole action is skipped. Nothing is rolled, spent or
            // destroyed, and the event waits for its timeout.
            if (worldResources.logistics > 0) {
                 worldResources.logistics -= 1;
                 switch (type) {
                    // pyramid
                    case TypeOfEvent.PY_NEW:
                        // Success odds fall by 10 points per stonemasonry level. At 0 the roll
                        // nearly always passes, at 3 it passes 70% of the time, and at 10 or more
                        // it never passes.
                        if (Random.value < 1 - 0.1*worldResources.stonemasonry) {
                            
                            
                            // The prefab is loaded by path from a Resources folder. The cast and
                            // GetComponent assume it holds a Pyramid component.
                            GameObject pyramidobject = (GameObject)Instantiate(Resources.Load("Prefabs/Pyramid"));
                            Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
                            
                            // The event's angles are copied before Pyramid.Start runs, so the
                            // pyramid keeps them instead of shuffling to a random spot.
                            pyramidscript.phi = phi;
                            pyramidscript.theta = theta;
                            // Adding the pyramid to worldTime.pyramids lets the kill cases find
                            // and remove it later.
                            worldTime.pyramids.Add(pyramidobject);
                            ticker.newMessage("A new pyramid has been constructed.");
                        } else {
                            ticker.newMessage("The construction of a new pyramid has failed due to poor stonemasonry.");
                        }
                        break;
                    // All four kill types share one outcome; the type only changes the window
                    // text.
                    case TypeOfEvent.PY_PLAGUE_KILL:
                    case TypeOfEvent.PY_RES_KILL:
                    case TypeOfEvent.PY_STONE_KILL:
                    case TypeOfEvent.PY_METEOR_KILL:
                        // Taking action saves the pyramid half the time. The timeout arm destroys
                        // it with no roll.
                        if (doomedPyramid && Random.value < 0.5) {
                            Debug.Log("DESTROYING: "+worldTime.pyramids.Count);
                            // The pyramid leaves the list before Destroy, so the count drops at
                            // once, as the two logs show, rather than after the frame.
                            worldTime.pyramids.Remove(doomedPyramid);
                            Debug.Log("DESTROYED: "+worldTime.pyramids.Count);
                            Destroy(doomedPyramid);
                            ticker.newMessage("A pyramid has been destroyed.");
                        }
                        break;
                        
                        
                    // plague
                    case TypeOfEvent.PLAGUE_NEW:
                        // Taking action lets a new plague spread 15% of the time, against 40% when
                        // it is ignored.
                        if (Random.value < 0.15) {
                            worldResources.disease +=1;
                            ticker.newMessage("Despite your efforts, the new epidemic continues to spread.");
                        } else {
                            ticker.newMessage("The spread of the new epidemic has been halted.");
                        }
                        break;
                        
                    case TypeOfEvent.PLAGUE_SPREAD:
                        // A spreading plague grows 15% of the time when acted on and 25% of the
                        // time when ignored.
                        if (Random.value < 0.15) {
                            worldResources.disease +=1;
                            ticker.newMessage("Despite your efforts, the epidemic continues to spread.");
                        } else {
                            ticker.newMessage("The spread of the epidemic has been reduced.");
                        }
                        break;
                    case TypeOfEvent.PLAGUE_WIDESPREAD:
                    
                        // For a widespread plague, taking action gives a 25% chance of spread and
                        // ignoring it gives 20%.
                        if (Random.value < 0.25) {
                            worldResources.disease +=1;
                            ticker.newMessage("Despite your efforts, the epidemic continues to spread.");
                        } else {
                            ticker.newMessage("The spread of the epidemic has been reduced.");
                        }
                        break;
                    case TypeOfEvent.PLAGUE_CURE:
                        if (Random.value < 0.8) {
                            ticker.newMessage("The cure for the epidemic has been greatly effective.");
                            // A successful cure sets disease to 1 (Mild) from whatever level it
                            // had; a level of 4, for example, drops to 1.
                            worldResources.disease = 1;
                        } else {
                            
                            ticker.newMessage("The cure for the epidemic has been largely ineffective.");
                        }
                        
                        break;
                        
                        
                    // resistance
                    case TypeOfEvent.RES_OPENREBELLION:
                        // Crushing riots raises resistance 20% of the time; ignoring them raises
                        // it 30% of the time.
                        if (Random.value < 0.2) {
                            worldResources.resistance +=1;
                            ticker.newMessage("The acts of your warriors in crushing the riots has brought new support to the Resistance.");
                        } else {
                            ticker.newMessage("The acts of civil disturbance have been stopped.");
                        }
                        break;
                    case TypeOfEvent.RES_BEGIN:
                        if (Random.value < 0.2) {
                            worldResources.resistance +=1;
                            ticker.newMessage("Your warriors have failed to prevent the Resistance from forming.");
                        } else {
                            ticker.newMessage("Your warriors have succeeded in preventing the formation of a new Resistance.");
                        }
                        break;
                        
                        
                    case TypeOfEvent.RES_RESISTANCEMEETING:
                        // Meetings and assassinations are the only actions that can lower
                        // resistance, and both succeed 75% of the time. Ignoring either one
                        // changes nothing.
                        if (Random.value < 0.75) {
                            ticker.newMessage("Your warriors succeeded in arresting everyone at the Resistance meeting.");
                            // The counter may go below zero here; WorldResources.Update clamps it
                            // back to 0 on its next run.
                            worldResources.resistance -=1;
                        } else {
                            ticker.newMessage("The Resistance recieved a tipoff. Your warriors failed to arrest anyone at the Resistance meeting.");
                        }
                        break;
                        
                    case TypeOfEvent.RES_RESISTANCEATTACK:
                        if (Random.value < 0.2) {
                            worldResources.resistance +=1;
                            ticker.newMessage("Despite your efforts, the Resistance managed to cause severe damage to your facility.");
                        } else {
                            ticker.newMessage("You successfully defended your facility from the Resistance.");
                        }
                        break;
                        
                    case TypeOfEvent.RES_COUP:
                        // A coup succeeds half the time when acted on and a quarter of the time
                        // when ignored. Either success adds one resistance.
                        if (Random.value < 0.5) {
                            worldResources.resistance +=1;
                            ticker.newMessage("Despite your efforts, the coup was successful. You will find it more difficult to operate in this area in the future.");
                        } else {
                            ticker.newMessage("You successfully prevented the coup.");
                        }
                        break;
                        
                    case TypeOfEvent.RES_ASSASSINATE:
                        if (Random.value < 0.75) {
                            worldResources.resistance -=1;
                            ticker.newMessage("You successfully assassinated the Resistance leader.");
                        } else {
                            ticker.newMessage("You failed to assassinate the Resistance leader.");
                        }
                        break;
                    
                    case TypeOfEvent.RES_CRUSH:
                        if (Random.value < 0.25) {
                            // A successful crush sets resistance to 1 from any level, so 4 drops
                            // to 1. A failed crush costs only the logistics point.
                            worldResources.resistance = 1;
                            ticker.newMessage("The Resistance has been crushed.");
                        } else {
                            ticker.newMessage("Despite your efforts, the Resistance is fighting back stronger than ever.");
                        }
                        break;
                    // stonemasonry
                    case TypeOfEvent.STONE_TRAIN:
                        if (Random.value < 0.8) {
                            // Lower stonemasonry is better (0 reads Good), so this success raises
                            // later PY_NEW odds by 10 points. WorldResources keeps the counter at
                            // 0 or above.
                            worldResources.stonemasonry -=1;
                            ticker.newMessage("A new stonemason training facility has been set up.");
                        } else {
                            ticker.newMessage("The new stonemason training facility has been mostly ineffective in training new masons.");
                        }
                        break;
                    case TypeOfEvent.STONE_QUARRY:
                        if (Random.value < 0.8) {
                            worldResources.stonemasonry -=1;
                            ticker.newMessage("The new quarry has been opened.");
                        } else {
                            ticker.newMessage("The new quarry was found to contain only low-quality stone, and has been shut down.");
                        }
                        break;
                    case TypeOfEvent.STONE_TRAPPED:
                        // A failed rescue raises stonemasonry, which lowers later pyramid odds by
                        // 10 points.
                        if (Random.value < 0.25) {
                            ticker.newMessage("Despite your efforts, the stonemasons could not be rescued.");
                            worldResources.stonemasonry +=1;
                        } else {
                            ticker.newMessage("The stonemasons were successfully rescued.");
                        }
                        break;
                    case TypeOfEvent.STONE_PROBLEM:
                        if (Random.value < 0.25) {
                            worldResources.stonemasonry +=1;
                            ticker.newMessage("Despite your efforts, the low quality of stone has diminished the quality of stonemasonry across the globe.");
                        } else {
                            ticker.newMessage("A new source of good quality stone has been found.");
                        }
                        break;
                        
                        
                 }
                 
                 // Reached after every action branch, whether its roll succeeded or not.
                 Destroy(gameObject);            
            }
        } else if (answer == 0) {
            // The timeout arm spends no logistics. Missed chances such as PY_NEW, PLAGUE_CURE,
            // RES_CRUSH and the stone projects simply lapse with no effect.
            switch(type) {
                    // pyramid
                    case TypeOfEvent.PY_NEW:
                        break;
                    case TypeOfEvent.PY_PLAGUE_KILL:
                    case TypeOfEvent.PY_RES_KILL:
                    case TypeOfEvent.PY_STONE_KILL:
                    case TypeOfEvent.PY_METEOR_KILL:
                        // Ignoring a threat to a pyramid destroys it outright, as long as it still
                        // exists.
                        if (doomedPyramid) {
                            Debug.Log("DESTROYING: "+worldTime.pyramids.Count);
                            worldTime.pyramids.Remove(doomedPyramid);
                            Debug.Log("DESTROYED: "+worldTime.pyramids.Count);
                            Destroy(doomedPyramid);
                            ticker.newMessage("A pyramid has been destroyed.");
                        }
                        break;
                        
                        
                    // plague
                    case TypeOfEvent.PLAGUE_NEW:
                        // Unanswered plague grows with 40%, 25% and 20% odds for the new,
                        // spreading and widespread types.
                        if (Random.value < 0.4) {
                            worldResources.disease +=1;
                            ticker.newMessage("The new epidemic has spread unchecked.");
                        }
                        break;
                    case TypeOfEvent.PLAGUE_SPREAD:
                        if (Random.value < 0.25) {
                            worldResources.disease +=1;
                            ticker.newMessage("The epidemic continues to spread unchecked.");
                        }
                        break;
                    case TypeOfEvent.PLAGUE_WIDESPREAD:
                    
                        if (Random.value < 0.2) {
                            worldResources.disease +=1;
                            ticker.newMessage("The epidemic continues to spread unchecked.");
                        }
                        break;
                    case TypeOfEvent.PLAGUE_CURE:
                        break;
                        
                        
                    // resistance
                    case TypeOfEvent.RES_OPENREBELLION:
                        // Unanswered unrest raises resistance with 30%, 40%, 25% and 25% odds for
                        // rebellion, a new resistance, an attack and a coup.
                        if (Random.value < 0.3) {
                            worldResources.resistance +=1;
                            ticker.newMessage("The riots continue to spread throughout your territory.");
                        }
                        break;
                    case TypeOfEvent.RES_BEGIN:
                        if (Random.value < 0.4) {
                            worldResources.resistance +=1;
                            ticker.newMessage("The Resistance continues to plot against you.");
                        }
                        break;
                        
                        
                    case TypeOfEvent.RES_RESISTANCEMEETING:
                        break;
                        
                    case TypeOfEvent.RES_RESISTANCEATTACK:
                        if (Random.value < 0.25) {
                            worldResources.resistance +=1;
                            ticker.newMessage("The Resistance have destroyed a facility.");
                        } 
                        break;
                        
                    case TypeOfEvent.RES_COUP:
                        if (Random.value < 0.25) {
                            worldResources.resistance +=1;
                            ticker.newMessage("The Resistance coup was successful. You will find it more difficult to operate in this area in the future.");
                        }
                        break;
                        
                    case TypeOfEvent.RES_ASSASSINATE:
                        break;
                    
                    case TypeOfEvent.RES_CRUSH:
                        break;
                        
                    // stonemasonry
                    case TypeOfEvent.STONE_TRAIN:
                        break;
                    case TypeOfEvent.STONE_QUARRY:
                        break;
                    case TypeOfEvent.STONE_TRAPPED:
                        // Ignored quarry trouble raises stonemasonry 20% of the time, slightly
                        // less often than a failed action's 25%.
                        if (Random.value < 0.2) {
                            worldResources.stonemasonry +=1;
                            ticker.newMessage("The trapped stonemasons could not be rescued.");
                        }
                        break;
                    case TypeOfEvent.STONE_PROBLEM:
                        if (Random.value < 0.2) {
                            worldResources.stonemasonry +=1;
                            ticker.newMessage("The low quality of stone has diminished the quality of stonemasonry across the globe.");
                        }
                        break;
                        
                        
             }
             
            // This is reached for every answer of 0, so a timed-out event disappears even when
            // nothing else changed.
            Destroy(gameObject);
        }
    }
    
}

/*
 * Runs the game clock and the hourly simulation. Each frame, Update advances thetime by a multiple
 * of frame time chosen by gamespeed and writes it as a dotted date on the longcount label. Each
 * time the whole-hour value changes, it runs one hourly tick. That tick updates organisation and
 * logistics on the WorldResources component, checks for defeat or victory from the size of the
 * pyramids list, and then rolls separate chances per pyramid to spawn Event prefabs placed near
 * that pyramid. Start must run first: it caches the resources component, creates the starting
 * pyramid and resets the clock to paused.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldTime : MonoBehaviour {
	public GameObject longcount;
	public GameObject pause;
	public GameObject play1;
	public GameObject play2;
	public GameObject play3;
	
	public int gamespeed = 0; // 0 = pause, 1 = normal, 2 = fast, 3 = super fast
		
	/// <summary>
	/// Game hours elapsed. At speed 1, one real second adds one hour, and a day is 24 of these
	/// units.
	/// </summary>
	public float thetime = 0;
	/// <summary>
	/// Time in hours after which a new-pyramid roll becomes possible. Start sets it to 72 to 239
	/// hours, and each new-pyramid event pushes it 24 hours past the current time.
	/// </summary>
	private float pyramidtime = 0;
	private int digit1;
	private int digit2;
	private int digit3;
	private int digit4;
	private int digit5;
	/// <summary>
	/// Whole hour for which the hourly tick last ran. Update compares (int)thetime against it.
	/// </summary>
	private int lasthour = 0;
	/// <summary>
	/// Whole hour after which the next logistics grant is paid.
	/// </summary>
	private int requisitiontime = 0;
	
	/// <summary>
	/// Highest pyramid count seen at any hourly tick; it is reported on defeat.
	/// </summary>
	private int maxPyramids = 0;
	
	private bool gameover = false;
	
	/// <summary>
	/// Live pyramid objects. The count drives organisation, logistics, the win and loss checks, and
	/// how many per-pyramid event rolls happen each hour.
	/// </summary>
	public List<GameObject> pyramids;
	
	private WorldResources resources;
	
	void Start () {
		gameover = false;
		// Requires a WorldResources component on this same GameObject; the hourly tick reads and
		// writes it.
		resources = (WorldResources)GetComponent(typeof(WorldResources));
		
		GameObject pyramidobject = (GameObject)Instantiate(Resources.Load("Prefabs/Pyramid"));
		Pyramid startpyramid = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
		startpyramid.phi = 80;
		startpyramid.theta = 285;
		thetime = 0;
		// Random.Range with int bounds excludes the maximum, so the first new-pyramid roll becomes
		// possible after 72 to 239 hours.
		pyramidtime = 3 * 24 + Random.Range(0, 7 * 24);
		
		// The clock starts paused and advances only once gamespeed is set to 1, 2 or 3.
		gamespeed = 0;
		lasthour = 0;
		// The first grant comes after the initial organisation value. After that, the hourly
		// tick recomputes organisation from the pyramid count.
		requisitiontime = resources.organisation;
		pyramids = new List<GameObject>();
		pyramids.Add(pyramidobject);
	}
	
	void Update () {
				
		// Speeds 1, 2 and 3 add 1, 3 and 10 game hours per real second. Any other value, including
		// 0, leaves thetime unchanged.
		if (gamespeed == 1) {
			thetime += Time.deltaTime;
		} else if (gamespeed == 2) {
			thetime += 3 * Time.deltaTime;
		} else if (gamespeed == 3) {
			thetime += 10 * Time.deltaTime;
		}
		

		// A day is 24 hours. For example, thetime = 1000 gives days ≈ 41.67, so digit1 = 41 % 20 = 1
		// and digit2 = (int)(40.67 / 20) % 18 = 2. The label then reads "13.0.0.2.1 - 16", because
		// 1000 % 24 = 16.
		float days = thetime/24.0f;
		digit1 = (int)days % 20;
		digit2 = (int)((days - digit1) / 20) % 18;
		// digit3 and digit4 follow the same pattern, with divisors of 360 and 7200 days, and each
		// wraps at 20.
		digit3 = (int)((days - digit1 - digit2) / 360) % 20;
		digit4 = (int)((days - digit1 - digit2 - digit3) / 7200) % 20;
		
		// The hour field is (int)thetime % 24 padded to two digits; the leading 13 is fixed text.
		string date = string.Format("13.{0}.{1}.{2}.{3} - {4:00}", digit4, digit3, digit2, digit1, (int)thetime%24);
		
		longcount.guiText.text = date;
		
		
		/** NEW HOUR EVENTS **/
		
		if ((int)thetime != lasthour) {
			
			// Reached once each time the whole-hour part of thetime changes. If a single frame
			// crosses several hours at high speed, the tick still runs only once.
			Debug.Log(pyramids.Count);
			
			// The peak is recorded before the defeat check, so the lose object receives the
			// largest count reached, including earlier ticks.
			if (pyramids.Count > maxPyramids) {
				maxPyramids = pyramids.Count;
			}
		
			// The gameover flag is set on both defeat and victory, so only one end-of-game object
			// is ever created. Victory requires exactly 6 pyramids at an hour tick.
			if (pyramids.Count == 0 && !gameover){
				GameObject youloseobject = new GameObject();
				ev_YouLose youlosescript = (ev_YouLose)youloseobject.AddComponent("ev_YouLose");
				// surviveDate copies the label as it reads at this tick, and maxPyramids is passed
				// as a string.
				youlosescript.surviveDate = longcount.guiText.text;
				youlosescript.maxPyramids = "" + maxPyramids;
				gameover = true;
			} else if (pyramids.Count == 6 && !gameover) {
				GameObject youwinobject = new GameObject();
				ev_YouWin youwinscript = (ev_YouWin)youwinobject.AddComponent("ev_YouWin");
				youwinscript.surviveDate = longcount.guiText.text;
				// gameover only blocks a second end-of-game object; the rest of the hourly tick
				// keeps running after it is set.
				gameover = true;
			}
		
			// Organisation is 9 + number of pyramids
			resources.organisation = 9 + pyramids.Count;
			// When the whole hour passes requisitiontime, logistics gains 1 plus Random.Range(0,
			// count), which for int bounds is 0 to count minus 1. The next grant is then scheduled
			// organisation hours later. For example, with 3 pyramids organisation is 12, a grant
			// adds 1 to 3, and the next grant comes 12 hours on.
			if ((int)thetime > requisitiontime) {
				resources.logistics += 1;
				resources.logistics += Random.Range(0, pyramids.Count);
				requisitiontime += resources.organisation;
			}

			// Every pyramid gets its own independent rolls each hour, so the number of events
			// grows with the pyramid count. Each event is an instance of the Event prefab, given a
			// type and phi and theta angles; its effect is left to the Event component.
			foreach (GameObject pyramidobject in pyramids) {
				// NEW PYRAMID generator
				if (thetime > pyramidtime && Random.value <= 0.03) {
					
					// Setting pyramidtime 24 hours ahead makes later pyramids in this same loop
					// fail the thetime check. So at most one new-pyramid event fires per tick, and
					// then none for a day.
					GameObject newpyramidevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newpyramid = (Event)newpyramidevent.GetComponent(typeof(Event));
					newpyramid.type = Event.TypeOfEvent.PY_NEW;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newpyramid.phi = Random.Range(0, 180); // yikes that can be anywhere
					// theta is centred on the side opposite the source pyramid and offset by -100
					// to 99 from it.
					newpyramid.theta = pyramidscript.theta + 180 + Random.Range(-100, 100);
					
					pyramidtime = thetime + 24;
				}
			
			
				// KILL PYRAM - Plague
				if (Random.value <= 0.004 * Mathf.Pow(resources.disease, 1.2f)) {
					
					// The chance per pyramid per hour is 0.004 × disease^1.2. Disease 0 gives no
					// chance, disease 2 gives about 0.0092 and disease 3 about 0.0149.
					// doomedPyramid hands the event the pyramid it targets. The resistance and
					// stonemasonry rolls below use the same formula.
					GameObject newkillpyramid = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event killpyramid = (Event)newkillpyramid.GetComponent(typeof(Event));
					killpyramid.type = Event.TypeOfEvent.PY_PLAGUE_KILL;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					killpyramid.phi = pyramidscript.phi;
					killpyramid.theta = pyramidscript.theta;
					killpyramid.doomedPyramid = pyramidobject;
				}
				
				if (Random.value <= 0.004 * Mathf.Pow(resources.resistance, 1.2f)) {
					
					GameObject newkillpyramid = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event killpyramid = (Event)newkillpyramid.GetComponent(typeof(Event));
					killpyramid.type = Event.TypeOfEvent.PY_RES_KILL;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					killpyramid.phi = pyramidscript.phi;
					killpyramid.theta = pyramidscript.theta;
					killpyramid.doomedPyramid = pyramidobject;
				}
				
				if (Random.value <= 0.004 * Mathf.Pow(resources.stonemasonry, 1.2f)) {
					
					GameObject newkillpyramid = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event killpyramid = (Event)newkillpyramid.GetComponent(typeof(Event));
					killpyramid.type = Event.TypeOfEvent.PY_STONE_KILL;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					killpyramid.phi = pyramidscript.phi;
					killpyramid.theta = pyramidscript.theta;
					killpyramid.doomedPyramid = pyramidobject;
				}
				
				if (Random.value <= 0.002 * Mathf.Pow(resources.meteor + 1 , 1.2f)) {
					
					// The meteor roll uses meteor + 1 and half the base factor, so even at meteor
					// 0 each pyramid has a 0.002 chance per hour. At meteor 1 the chance is 0.002
					// × 2^1.2, about 0.0046.
					GameObject newkillpyramid = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event killpyramid = (Event)newkillpyramid.GetComponent(typeof(Event));
					killpyramid.type = Event.TypeOfEvent.PY_METEOR_KILL;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					killpyramid.phi = pyramidscript.phi;
					killpyramid.theta = pyramidscript.theta;
					killpyramid.doomedPyramid = pyramidobject;
				}
				
				// NEW PLAGUE generator
				if (Random.value <= 0.03) {
					
					GameObject newplaguevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newplague = (Event)newplaguevent.GetComponent(typeof(Event));
					newplague.type = Event.TypeOfEvent.PLAGUE_NEW;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					// Here and in the generators below, Range(-45, 45) with int bounds gives
					// offsets from -45 to 44 on each angle, so the event appears near its pyramid.
					newplague.phi = pyramidscript.phi + Random.Range(-45, 45);
					newplague.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				// PLAGUE spread generator (for plague 2, 3)
				if (resources.disease >= 2 && Random.value <= 0.01) {
					
					// Each threshold check is a separate roll, so at disease 3 both this roll and
					// the widespread roll can fire for the same pyramid in one hour.
					GameObject plaguespreadevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event plaguespread = (Event)plaguespreadevent.GetComponent(typeof(Event));
					plaguespread.type = Event.TypeOfEvent.PLAGUE_SPREAD;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					plaguespread.phi = pyramidscript.phi + Random.Range(-45, 45);
					plaguespread.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				if (resources.disease >= 3 && Random.value <= 0.01) {
					
					GameObject plaguespreadevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event plaguespread = (Event)plaguespreadevent.GetComponent(typeof(Event));
					plaguespread.type = Event.TypeOfEvent.PLAGUE_WIDESPREAD;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					plaguespread.phi = pyramidscript.phi + Random.Range(-45, 45);
					plaguespread.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				// PLAGUE IMPROVE generator
				if (resources.disease >= 2 && Random.value <= 0.04) {
					
					GameObject newcureevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newcure = (Event)newcureevent.GetComponent(typeof(Event));
					newcure.type = Event.TypeOfEvent.PLAGUE_CURE;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newcure.phi = pyramidscript.phi + Random.Range(-45, 45);
					newcure.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				// RESISTANCE BEGIN generator
				if (Random.value <= 0.02) {
					
					GameObject newrebellionevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newrebellion = (Event)newrebellionevent.GetComponent(typeof(Event));
					newrebellion.type = Event.TypeOfEvent.RES_OPENREBELLION;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newrebellion.phi = pyramidscript.phi + Random.Range(-45, 45);
					newrebellion.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				if (Random.value <= 0.02) {
					
					// This roll and the open-rebellion roll above are independent 2% rolls with no
					// resistance threshold, so either, both or neither can fire per pyramid.
					GameObject newbeginrebevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newbeginreb = (Event)newbeginrebevent.GetComponent(typeof(Event));
					newbeginreb.type = Event.TypeOfEvent.RES_BEGIN;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newbeginreb.phi = pyramidscript.phi + Random.Range(-45, 45);
					newbeginreb.theta = pyramidscript.theta + Random.Range(-45, 45);
				}

				// RESISTANCE generator (mid, late)
				if (resources.resistance >= 2 && Random.value <= 0.01) {
					
					GameObject newmeetingevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newmeeting = (Event)newmeetingevent.GetComponent(typeof(Event));
					newmeeting.type = Event.TypeOfEvent.RES_RESISTANCEMEETING;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newmeeting.phi = pyramidscript.phi + Random.Range(-45, 45);
					newmeeting.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				if (resources.resistance >= 2 && Random.value <= 0.01) {
					
					GameObject newattackevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newattack = (Event)newattackevent.GetComponent(typeof(Event));
					newattack.type = Event.TypeOfEvent.RES_RESISTANCEATTACK;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newattack.phi = pyramidscript.phi + Random.Range(-45, 45);
					newattack.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				// REVOLT generator (late)
				if (resources.resistance >= 3 && Random.value <= 0.03) {
					
					GameObject newcoupevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newcoup = (Event)newcoupevent.GetComponent(typeof(Event));
					newcoup.type = Event.TypeOfEvent.RES_COUP;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newcoup.phi = pyramidscript.phi + Random.Range(-45, 45);
					newcoup.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				if (resources.resistance >= 3 && Random.value <= 0.03) {
					
					GameObject newassassinateevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newassassinate = (Event)newassassinateevent.GetComponent(typeof(Event));
					newassassinate.type = Event.TypeOfEvent.RES_ASSASSINATE;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newassassinate.phi = pyramidscript.phi + Random.Range(-45, 45);
					newassassinate.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				// Unlike the two rolls above, this one needs resistance to be exactly 3 rather
				// than at least 3.
				if (resources.resistance == 3 && Random.value <= 0.03) {
					
					GameObject newcrushevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newcrush = (Event)newcrushevent.GetComponent(typeof(Event));
					newcrush.type = Event.TypeOfEvent.RES_CRUSH;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newcrush.phi = pyramidscript.phi + Random.Range(-45, 45);
					newcrush.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				// STONE PROBLEM generator
				if (Random.value <= 0.01) {
					
					// Stone problems are rolled at 1% for every pyramid whatever the stonemasonry
					// level. The three rolls after this one need stonemasonry of at least 2.
					GameObject newproblemevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newproblem = (Event)newproblemevent.GetComponent(typeof(Event));
					newproblem.type = Event.TypeOfEvent.STONE_PROBLEM;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newproblem.phi = pyramidscript.phi + Random.Range(-45, 45);
					newproblem.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				// STONE IMPROVE generator (mid, late)
				if (resources.stonemasonry >= 2 && Random.value <= 0.01) {
					
					GameObject newquarryevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newquarry = (Event)newquarryevent.GetComponent(typeof(Event));
					newquarry.type = Event.TypeOfEvent.STONE_QUARRY;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newquarry.phi = pyramidscript.phi + Random.Range(-45, 45);
					newquarry.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				if (resources.stonemasonry >= 2 && Random.value <= 0.01) {
					
					GameObject newtrappedevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newtrapped = (Event)newtrappedevent.GetComponent(typeof(Event));
					newtrapped.type = Event.TypeOfEvent.STONE_TRAPPED;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newtrapped.phi = pyramidscript.phi + Random.Range(-45, 45);
					newtrapped.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
				if (resources.stonemasonry >= 2 && Random.value <= 0.01) {
					
					GameObject newtrainevent = (GameObject)Instantiate(Resources.Load("Prefabs/Event"));
					Event newtrain = (Event)newtrainevent.GetComponent(typeof(Event));
					newtrain.type = Event.TypeOfEvent.STONE_TRAIN;
					Pyramid pyramidscript = (Pyramid)pyramidobject.GetComponent(typeof(Pyramid));
					
					newtrain.phi = pyramidscript.phi + Random.Range(-45, 45);
					newtrain.theta = pyramidscript.theta + Random.Range(-45, 45);
				}
				
			} // foreach
		
		// Set only after the tick, so the next tick runs when the whole-hour value next differs
		// from this one.
		lasthour = (int)thetime;
		} // hour changed
	}
	
	void OnGui() {
	}
}

/*
 * Holds the shared game counters that Event changes and shows them as text labels. Each Update
 * keeps logistics at 5 or below, and disease, resistance and stonemasonry at 0 or above. It then
 * writes each counter's wording to its label object.
 */
using UnityEngine;

public class WorldResources : MonoBehaviour {
  public GameObject guiLogistics;
  /// <summary>
  /// Event spends logistics one point per action and checks that it is above zero first. Here only
  /// the cap of 5 is applied, every frame.
  /// </summary>
  public int logistics = 1;
  public int disease;
  public int resistance;
  public int stonemasonry;
  public int organisation = 6;
  
  public int meteor;

  // GUI low/high points
  public GameObject guiDisease;
  public GameObject guiResistance;
  public GameObject guiMasonry;
  public GameObject guiMeteor;
  
	// Use this for initialization
	void Start () {
	  // Start overwrites these inspector values, while logistics and meteor keep theirs.
	  disease = 0;
	  resistance = 0;
	  stonemasonry = 0;
	  organisation = 6;
      
	}
	
	// Update is called once per frame
	void Update () {
	    if (logistics > 5) {
	        logistics = 5;
	    }
	    if (disease < 0) {
	        disease = 0;
	    }
	    if (resistance < 0) {
	        resistance = 0;
	    }
	    if (stonemasonry < 0) {
	        stonemasonry = 0;
	    }
	    guiLogistics.guiText.text = string.Format("Logistics - {0}", logistics);
	    
	    // Every value from 4 up reads Catastrophic. The clamp above keeps negative values out of
	    // the default case.
	    switch(disease) {
	        case 0:
	            guiDisease.guiText.text = "Disease - None";
	        break;
	        case 1:
	            guiDisease.guiText.text = "Disease - Mild";
	        break;
	        case 2:
	            guiDisease.guiText.text = "Disease - Moderate";
	        break;
	        
	        case 3:
	            guiDisease.guiText.text = "Disease - Endemic";
	        break;
	    
	        default:
	            guiDisease.guiText.text = "Disease - Catastrophic";
	        break;
	    }
	    
	    
	    switch(resistance) {
	        case 0:
	            guiResistance.guiText.text = "Resistance - None";
	        break;
	        case 1:
	            guiResistance.guiText.text = "Resistance - Not dangerous";
	        break;
	        case 2:
	            guiResistance.guiText.text = "Resistance - Disorganised";
	        break;
	        case 3:
	            guiResistance.guiText.text = "Resistance - Organised";
	        break;
        
	        default:
	            guiResistance.guiText.text = "Resistance - Militarised";
	        break;
	    }
	    
	    // Here 0 is best. Event's pyramid odds fall 10 points per level, so Cowboy (3) leaves a
	    // 70% chance.
	    switch(stonemasonry) {
	        case 0:
	            guiMasonry.guiText.text = "Stonemasonry - Good";
	        break;
	        case 1:
	            guiMasonry.guiText.text = "Stonemasonry - Impaired";
	        break;
	        case 2:
	            guiMasonry.guiText.text = "Stonemasonry - Shoddy";
	        break;
	        case 3:
	            guiMasonry.guiText.text = "Stonemasonry - Cowboy";
	        break;
        
	        default:
	            guiMasonry.guiText.text = "Stonemasonry - Atrocious";
	        break;
	    }
	    
	    
	    // meteor is not clamped, so any value other than 0 and 1, negative values included, reads
	    // Apocalyptic.
	    switch(meteor) {
	        case 0:
	            guiMeteor.guiText.text = "Meteor Risk - Low";
	        break;
	        case 1:
            
	            guiMeteor.guiText.text = "Meteor Risk - Medium";
	        break;
	    
	        default:
            
	            guiMeteor.guiText.text = "Meteor Risk - Apocalyptic";
	        break;
	    }
	}
}

using UnityEngine;

/// <summary>
/// Counts AI and player vehicles inside a trigger volume. Only colliders named "TriggerCollider"
/// count, and the vehicle is taken to be their parent.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Truck License/Trigger/Trigger Area")]
public class TriggerArea : MonoBehaviour {
	public  bool          isEnabled        = true;                // general enable switch
	public  bool          aiOnly           = false;               // affect only ai
	public  bool          playerOnly       = false;               // affect only player
	public  bool          trailerOnly      = false;               // affect only trailer

	public  bool          triggerOnce      = false;               // trigger only once
	public  bool          triggered        = false;

	public  GameObject    enter;                                  // gameobject that entered
	public  GameObject    leave;                                  // gameobject that left
	public  int           aiCount          = 0;                   // # of ai in area
	public  int           playerCount      = 0;                   // # of player in area

	public  bool          isPlayerInside   = false;               // admin property
	public  bool          isCarriageInside = false;               // admin property
	
	public  bool          forbiddenForPlayer = false;             // spawn error message if player enters area
	public  LayerMask     layerMask;
	
	public  GameObject[]  enableOnEnter;
	
	private bool          enabledOnEnter = false;
		
	
	// Use this for initialization
	public void  Start () {
		// do not display any mesh, when game is running
		gameObject.renderer.enabled = false;
	}
	
	public void  OnTriggerEnter ( Collider entity  ) {
		// if trigger is disabled, do nothing
		if (!isEnabled) return;

		// trigger once only
		if (triggerOnce && triggered) return;
		
		if (layerMask.value == 0 || (layerMask.value & (1 << entity.gameObject.layer)) == 0) return;
		
		// Only the child collider named "TriggerCollider" counts, so other colliders on the same
		// vehicle never change the counts.
		if (entity.gameObject.name != "TriggerCollider") return;
		
		// The collider is a child, so its parent is taken as the vehicle. A root-level collider
		// would have no parent here.
		enter = entity.gameObject.transform.parent.gameObject;

		// The first AI to enter activates enableOnEnter. The enabledOnEnter flag makes sure this
		// happens only once per area.
		if (!playerOnly && enter.tag == "AI") {
			// enter area: ai count increase by 1
			aiCount++;
			
		    if (enableOnEnter.Length > 0 && !enabledOnEnter) {
	    		enabledOnEnter = true;
	    		
	    		foreach (GameObject go in enableOnEnter) {
		    		go.SetActiveRecursively(true);
		    	}
		    }

			triggered = true;
		}
		
		if (!aiOnly && !trailerOnly && enter.tag == "Player") {
			// enter area: player count increase by 1
			playerCount++;
			
			isPlayerInside = true;
		}
		
		// A trailer counts toward playerCount only while its owner is tagged "Player". An
		// uncoupled trailer has no owner and is ignored.
		if (!aiOnly && !playerOnly && enter.tag == "Carriage" &&
		    enter.GetComponent(typeof(Trailer)) &&
		    ((Trailer)enter.GetComponent(typeof(Trailer))).owner &&
		    ((Trailer)enter.GetComponent(typeof(Trailer))).owner.tag == "Player") {
		    	
			// enter area: player count increase by 1
			playerCount++;
			
			isCarriageInside = true;
		}
		
		// These flags stay set from earlier entries, so any later entry by another object can show
		// the off-road error again while the player is still inside.
		if (isPlayerInside || isCarriageInside) {
			if (forbiddenForPlayer == true) ((InGameGUI)Camera.main.GetComponent(typeof(InGameGUI))).ErrorMessage(GlobalVariables.ERROR_MESSAGE_OFFROAD);
		
		    if (enableOnEnter.Length > 0 && !enabledOnEnter) {
	    		enabledOnEnter = true;
	    		
	    		foreach (GameObject go in enableOnEnter) {
		    		go.SetActiveRecursively(true);
		    	}
		    }
		}
		
		// An AI sets this above; the player or its trailer sets it here, so an object that the
		// area filters out does not close a triggerOnce area.
		if (isPlayerInside || isCarriageInside) triggered = true;
	}
	
	public void  OnTriggerExit ( Collider entity  ) {
		// if trigger is disabled, do nothing
		if (!isEnabled) return;

		if (layerMask.value == 0 || (layerMask.value & (1 << entity.gameObject.layer)) == 0) return;
		
		if (entity.gameObject.name != "TriggerCollider") return;
		
		// Exit does not check triggerOnce, so counts keep dropping after a one-shot area has
		// fired.
		leave = entity.gameObject.transform.parent.gameObject;
		
		if (!playerOnly && leave.tag == "AI") {
			// leave area: ai count decrease by 1
			aiCount--;
		}

		// The same test as on entry, so only a player that was counted lowers playerCount.
		if (!aiOnly && !trailerOnly && leave.tag == "Player") {
			// leave area: player count decrease by 1
			playerCount--;
			
			isPlayerInside = false;
		}
		
		if (!aiOnly && !playerOnly && leave.tag == "Carriage" &&
		    leave.GetComponent(typeof(Trailer)) &&
		    ((Trailer)leave.GetComponent(typeof(Trailer))).owner &&
		    ((Trailer)leave.GetComponent(typeof(Trailer))).owner.tag == "Player") {
		    	
			// leave area: player count decrease by 1
			playerCount--;
			
			isCarriageInside = false;
		}
	}
	
	// Update is called once per frame
	public void  Update () {
	
	}
	
	// Require this fallback for scripting, if it has subclass
	public void  Main () {
	
	}
}

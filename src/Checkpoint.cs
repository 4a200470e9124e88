using UnityEngine;

/// <summary>
/// A checkpoint finishes once reached is true; it needs Activate() first, and afterwards it ignores
/// all input.
/// </summary>
public class Checkpoint : MonoBehaviour {
	
	private TriggerArea triggerArea;	//reference to the trigger area used by this checkpoint

	private InGameGUI ingameGUI;	//reference to the ingame GUI

	private GameObject vehicle;		//reference to the player's vehicle

	public bool isActive = false;		//determines if checkpoint is active
	public bool reached = false;		//determines if checkpoint has been reached

	public bool connectTrailer = false;		//determines if any truck-trailer connection is needed on this checkpoint
	public GameObject trailer;					//reference ot the trailer that needs to be connected with the truck
	public bool disconnectTrailer = false;	//determines if any truck-trailer disconnection is needed on this checkpoint

	public bool progressBar = false;	//determines if a progress bar is needed on this checkpoint
	public float progressDuration = 5.0f;	//progress duration in seconds
	private bool progressStarted = false;
	private float progressTimer = 0.0f;		//internal timer used to count progress completion on progress bars

	public void Start () {
	
		// The TriggerArea must be on this same object; without it Update will fail when it reads
		// the area.
		triggerArea = transform.GetComponent<TriggerArea>();

		if(!triggerArea){
			print("ERROR! Checkpoint '" + transform.name + "' has no trigger area!");
		}

		//Find ingame GUI object
		ingameGUI = Camera.main.GetComponent<InGameGUI>();

		//Find the player
		vehicle = GameObject.FindWithTag("Player");
	}
	
	public void Update () {
	
		//This checkpoint is no longer active, or no trigger area has been created, so nothing
		//more to do
		if(reached || ! isActive){
			return;
		}

		//If any conditions are met (active, is valid etc)
		if(triggerArea.isPlayerInside || triggerArea.isCarriageInside){

			//If this checkpoint requires the truck-trailer connection
			if(connectTrailer && trailer && vehicle.GetComponent<Carriage>()){

				//Reference to Carriage and Trailer scripts
				Carriage playerCarriage = vehicle.GetComponent<Carriage>();
				Trailer playerTrailer = trailer.GetComponent<Trailer>();

				//Check distance between query points
				float dist = Vector3.Distance(playerCarriage.anchor.position, playerTrailer.anchor.position);

				//Query points are not close enough, lets not bother with the rest of the calculations
				if(dist >= 0.5f){
					return;
				}

				//Check angle between carriage & trailer forwards for good fit
				float ang = Vector3.Angle(vehicle.transform.forward, trailer.transform.forward);

				//Angle is more than 60 degrees ( = not good fit )
				if(ang >= 60.0f){
					return;
				}

				//Everything is fine, lets connect
				vehicle.GetComponent<Carriage>().ConnectTrailer(trailer);

				//Set the checkpoint to "finished" state
				reached = true;
				isActive = false;
			}
			else if(disconnectTrailer && vehicle.GetComponent<Carriage>()){

				//Check that vehicle is not moving too fast
				print(Mathf.Abs(vehicle.GetComponent<Vehicle>().currentSpeed));
				// Uncoupling requires a speed below 1 in either direction; until then the stop
				// prompt stays up.
				if(Mathf.Abs(vehicle.GetComponent<Vehicle>().currentSpeed) >= 1f){
					ingameGUI.ShowStopVehicle(true);
				}
				else{
					ingameGUI.ShowStopVehicle(false);
					vehicle.GetComponent<Carriage>().DisconnectTrailer();

					//Set the checkpoint to "finished" state
					reached = true;
					isActive = false;
				}
			}
			//This checkpoint has a progress bar
			else if(progressBar){
				//If the progress has not yet been started and the player is not moving too fast
				if(!progressStarted && Mathf.Abs(vehicle.GetComponent<Vehicle>().currentSpeed) < 1.0f){

					//Progress duration is non-zero, start the progress
					if(progressDuration != 0){

						//Progress has now been started
						progressStarted = true;
					
						//Counter that counts when the task is done
						progressTimer = Time.fixedTime + progressDuration;

						//Show the progress bar on ingame GUI
						ingameGUI.ShowProgressBar(true);
					}
					else{
						//Set the checkpoint to "finished" state
						ingameGUI.ShowStopVehicle(false);
						reached = true;
						isActive = false;	
					}

				}
				//The player is moving too fast, reset progress
				else if(Mathf.Abs(vehicle.GetComponent<Vehicle>().currentSpeed) > 1.0f){

					//Progress has now been reseted and is no longer in progress
					progressStarted = false;

					//Progress timer is reset and no longer counting the progress
					progressTimer = 0;

					ingameGUI.ShowProgressBar(false);

					ingameGUI.ShowStopVehicle(true);
				}
				else{
					ingameGUI.ShowStopVehicle(false);

					//Update ingame GUI progress bar
					ingameGUI.UpdateProgressBar(1.0f - (progressTimer - Time.fixedTime)/progressDuration);

					//Check for completion
					if(progressTimer < Time.fixedTime){
						//Set the checkpoint to "finished" state
						reached = true;
						isActive = false;

						//Progress has now been reset and is no longer in progress
						progressStarted = false;

						//Progress timer is reset and no longer counting the progress
						progressTimer = 0;

						//Hide the progress bar on ingame GUI
						ingameGUI.ShowProgressBar(false);
					}
				}
			}
			else{

				//By default, every checkpoint is first made available for selection, and it will
				//be set to finished state with a collision unless any of the extra conditions
				//are fully satisfied (such as trailer connection or progress bar completion)
				reached = true;
				isActive = false;
			}

		}
		//Player is not inside the checkpoint
		else if(progressBar || disconnectTrailer){
			// Leaving the area clears the stop prompt and cancels a running bar, so the full
			// duration is needed again on return.
			ingameGUI.ShowStopVehicle(false);

			//If the player is not within a distance inside the checkpoint anymore, and a progress bar
			//has been started, cancel the progress
			if(progressStarted){
				//Progress has now been reset and is no longer in progress
				progressStarted = false;

				//Progress timer is reset and no longer counting the progress
				progressTimer = 0;

				//Hide the progress bar on ingame GUI
				ingameGUI.ShowProgressBar(false);
			}
		}
	}
	
	public bool CheckpointReached () {
		return reached;
	}
	
	public void Activate () {
		isActive = true;
	}
	
	public void Deactivate () {
		isActive = false;
	}

}

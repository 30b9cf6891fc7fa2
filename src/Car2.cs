/*
 * Drives the same kind of four-wheeled vehicle, but merges keyboard axes with touch buttons,
 * brakes lightly when idle and handles trailer hook-up. Each physics step, handleTouches resolves
 * touch into motorInputTouch and steerInputTouch, which replace the Vertical and Horizontal axes
 * when nonzero. Update auto-connects the guide to the hook in trailer mode and sends the camera a
 * new distance. Crashed and LostObject send an ad request to StartApp, limited by AdsReady.
 */
using UnityEngine;

[System.Serializable]
public class Car2 : MonoBehaviour
{

 public WheelCollider frontRight;
 public WheelCollider frontLeft;
 public WheelCollider backRight;
 public WheelCollider backLeft;
 public float maxAngle;
 public float maxTorque;
 public int brakeTorque;
  [HideInInspector]
 public float wheelAngle;
 public float turnSpeed;
  [HideInInspector]
 public bool lostObj=false;
  [HideInInspector]
 public bool crashed=false;
  [HideInInspector]
 public bool outOfTime=false;
  [HideInInspector]
 public bool clear=false;
 public bool pause=false;
 /// <summary>
 /// Set true in Start. The first Crashed or LostObject that sends ShowFreeGames clears it, and the
 /// two share it, so at most one such message goes out per start.
 /// </summary>
 public bool AdsReady=false;
 
  [HideInInspector]
 public game gameScript;
  
  [HideInInspector]
  private GameObject guideObj;
  [HideInInspector]
  private GameObject hookObj;

  [HideInInspector]
  private Guide guideScript;
  
 /// <summary>
 /// Update only attempts auto-connection while this is false; Start clears it.
 /// </summary>
 private bool isConnected;

 /// <summary>
 /// World-space distance between guide and hook below which the trailer connects itself.
 /// </summary>
 public float autoconnectDistance = 15;
 
 public GameObject StartApp;

 public GUITexture gasButton;
 public GUITexture brakeButton;
 public GUITexture leftTurnButton;
 public GUITexture rightTurnButton;

 /// <summary>
 /// -1, 0 or 1 from the touch buttons. Unlike steerInputTouch it is not cleared every step: it
 /// persists until an Ended touch or until no finger is down.
 /// </summary>
 private int motorInputTouch;
 private int steerInputTouch;

 private float vertAxis;
 private float horzAxis;

 /// <summary>
 /// Sent to the camera's changeCameraDistance method once a connection starts.
 /// </summary>
 public float trailerCamDistance = 300f;

 private GameObject cameraObj;

 public void Start(){
    rigidbody.centerOfMass = new Vector3(0,-0.05f,0);
    
    gameScript =  GameObject.FindGameObjectWithTag("game").GetComponent<game>();
    cameraObj = GameObject.FindGameObjectWithTag("MainCamera");
    // AutoConnectIfInRange uses guideObj and hookObj without null checks, so in trailer mode
    // objects tagged guide and hook must exist.
    guideObj = GameObject.FindGameObjectWithTag("guide");
    
    if(guideObj != null) guideScript = guideObj.GetComponent<Guide>();
    hookObj = GameObject.FindGameObjectWithTag("hook");

    isConnected = false;

    AdsReady=true;
 }

public void FixedUpdate (){
    // Touches are read first so this step's values feed both the torque code and the steering code
    // below.
    handleTouches();


    if (Input.GetKey(KeyCode.Space) || clear == true){
     	backLeft.brakeTorque = brakeTorque;
     	backRight.brakeTorque = brakeTorque;
     	frontLeft.brakeTorque = brakeTorque;
     	frontRight.brakeTorque = brakeTorque;
     
     	backLeft.motorTorque = 0;
        backRight.motorTorque = 0;
        frontLeft.motorTorque = 0;
        frontRight.motorTorque = 0;
     } else {
        // GetAxis gives -1 to 1. A nonzero touch value replaces it entirely rather than adding to
        // it.
        vertAxis = Input.GetAxis("Vertical");
            if(motorInputTouch != 0)
                vertAxis = motorInputTouch;

    	if(vertAxis != 0 && crashed == false && lostObj == false && outOfTime == false && clear == false && pause == false){
    		// The car's velocity expressed along its own forward axis: positive means rolling
    		// forward.
    		float localVelocity = transform.InverseTransformDirection(rigidbody.velocity).z;
            if(vertAxis > 0){
                if(localVelocity >= 0 || localVelocity < 0){
                    backRight.brakeTorque = 0;
                    backLeft.brakeTorque = 0;
                    frontRight.brakeTorque = 0;
                    frontLeft.brakeTorque = 0;
                    
                    backRight.motorTorque = maxTorque * vertAxis * Time.deltaTime;
                    backLeft.motorTorque = maxTorque * vertAxis * Time.deltaTime;
                    frontRight.motorTorque = maxTorque * vertAxis * Time.deltaTime;
                    frontLeft.motorTorque = maxTorque * vertAxis * Time.deltaTime;
                } else {
                    backRight.brakeTorque =  brakeTorque*0.1f;
                    backLeft.brakeTorque =  brakeTorque*0.1f;
                    frontRight.brakeTorque = brakeTorque*0.1f;
                    frontLeft.brakeTorque = brakeTorque*0.1f;
                
                    backRight.motorTorque = 0;
                    backLeft.motorTorque = 0;
                    frontLeft.motorTorque = 0;
                    frontRight.motorTorque = 0;
                }
            } else {
                // A negative axis gives negative motor torque with brakes released, so the car
                // drives backward rather than braking.
                backRight.brakeTorque = 0;
                backLeft.brakeTorque = 0;
                frontRight.brakeTorque = 0;
                frontLeft.brakeTorque = 0;
            
                backRight.motorTorque = maxTorque * vertAxis * Time.deltaTime;
                backLeft.motorTorque = maxTorque * vertAxis * Time.deltaTime;
                frontRight.motorTorque = maxTorque * vertAxis * Time.deltaTime;
                frontLeft.motorTorque = maxTorque * vertAxis * Time.deltaTime;
            }
    	} else {
     		// Applies 5 percent of brakeTorque when idle or blocked, so the car coasts and slows
     		// gradually.
     		backRight.brakeTorque = brakeTorque*0.05f;
     		backLeft.brakeTorque = brakeTorque*0.05f;
     		frontRight.brakeTorque = brakeTorque*0.05f;
     		frontLeft.brakeTorque = brakeTorque*0.05f;
     	
     		backRight.motorTorque = 0;
     		backLeft.motorTorque = 0;
     		frontLeft.motorTorque = 0;
     		frontRight.motorTorque = 0;
        }
    }
    // The pause flag is not part of this check, so the wheels can still be steered while paused.
    if(crashed == false && lostObj == false && outOfTime == false && clear == false){
	    horzAxis = Input.GetAxis("Horizontal");
    
        if(steerInputTouch != 0)
            horzAxis = steerInputTouch;
        
	    // With no steering input the angle is left where it was, not re-centred.
	    if(horzAxis != 0){
	        if(horzAxis < 0){
	    	    // The angle can overshoot by one step before snapping. For example, with maxAngle
	    	    // 30 and 2 degrees per step, -29 becomes -31, and the next step snaps it to -30.
	    	    if(wheelAngle > -maxAngle){
	    		    wheelAngle -= turnSpeed * Time.deltaTime;
	    	    } else {
	    		    wheelAngle = -maxAngle;
	    	    }
	        }
	        if(horzAxis > 0) {
	    	    if(wheelAngle < maxAngle){
	    		    wheelAngle += turnSpeed * Time.deltaTime;
	    	    } else {
	    		    wheelAngle = maxAngle;
	    	    }
	        }
	        frontRight.steerAngle = wheelAngle;
	        frontLeft.steerAngle = wheelAngle;
	    }
    }
}
public void handleTouches(){

    // Cleared each step, so steering stops as soon as no finger is on a turn button.
    steerInputTouch = 0;

    int touchCount = Input.touchCount;
    
      if(touchCount > 0){
        for(int i=0;i<touchCount;i++){
            //brake button
            if(Input.touches[i].phase == TouchPhase.Stationary && brakeButton.HitTest(Input.touches[i].position)) {
                            motorInputTouch = -1;
            }
            else if(Input.touches[i].phase == TouchPhase.Ended && brakeButton != null) {
                            motorInputTouch = 0;
            }                
            //gas button
            if(Input.touches[i].phase == TouchPhase.Stationary && gasButton.HitTest(Input.touches[i].position)) {
                            // The gas test follows the brake test for the same touch, so gas wins
                            // if both buttons are hit.
                            motorInputTouch = 1;
            }
            else if(Input.touches[i].phase == TouchPhase.Ended && gasButton != null) {
                            motorInputTouch = 0;
            }     	
            
            	if(leftTurnButton.GetScreenRect().Contains(Input.touches[i].position)){
            			steerInputTouch = -1;
            	} else if(rightTurnButton.GetScreenRect().Contains(Input.touches[i].position)){
            			steerInputTouch = 1;
            	}
        }
    } else {
    	    motorInputTouch = 0;
            steerInputTouch = 0;
    }

}
/// <summary>
/// Maps W/S and A/D onto the same fields as handleTouches. It runs only when called, and whichever
/// of the two runs last decides the values.
/// </summary>
public void touchEmulator(){
    if (Input.GetKey(KeyCode.W)){
         motorInputTouch = 1;
    } 
    else if (Input.GetKey(KeyCode.S)){
         motorInputTouch = -1;
    } else {
        motorInputTouch = 0;
    }

    if(Input.GetKey(KeyCode.A)){
        steerInputTouch = -1;
    } else if(Input.GetKey(KeyCode.D)){
        steerInputTouch = 1;
    } else {
        steerInputTouch = 0;
    }
}



// Update is called once per frame
public void Update (){
    // gameScript is used without a null check, so the game object must have been found in Start.
    if(gameScript.isTrailer == true && isConnected == false){
        AutoConnectIfInRange();
    }

	if(Vector3.Dot(transform.up, Vector3.up) < 0.5f){
		Crashed();
	}
}

public void AutoConnectIfInRange(){
    
    float dist = Vector3.Distance(guideObj.transform.position, hookObj.transform.position);
    if(dist < autoconnectDistance){
        // MakeConnection makes the guide kinematic, so this check stops the connection and camera
        // message from repeating every frame.
        if(guideObj.rigidbody.isKinematic == false){
            guideScript.MakeConnection();
            cameraObj.SendMessage("changeCameraDistance", trailerCamDistance);
        }
    }
}
public void OnCollisionEnter(Collision col){

	string otherTag = col.gameObject.tag;
	 if(otherTag == "cone"||otherTag == "baricade"||otherTag == "crate"||otherTag == "fence"||otherTag == "pole"||otherTag == "wall"||otherTag == "block"){
		 Crashed();
	}
}


public void Crashed(){

		// When either Globals.IAP flag is set, a crash is ignored completely: no flag, no
		// notification and no ad.
		if(Globals.IAP.IAP_CRASH_PROTECT||Globals.IAP.IAP_UNLOCK_ALL)
			return;

		// Guards the notification because Update calls Crashed on every frame the car is tilted.
		if(crashed==false)
		{
			if(gameScript != null){
				gameScript.Crashed();
			}
			crashed=true;
		}
		
		 // The ad request sits outside the crashed guard but still goes out at most once through
		 // AdsReady.
		 if(AdsReady==true)
        {
            StartApp.SendMessage("ShowFreeGames");
            AdsReady=false;
        }       
}

public void LostObject(){

	// There is no guard here, so every cargo collision calls CargoLost again. The ad is only sent
	// when gameScript exists.
	lostObj = true;
	if(gameScript != null){
		gameScript.CargoLost();
		
		    if(AdsReady==true)
            {
            StartApp.SendMessage("ShowFreeGames");
            AdsReady=false;
            }

	}
}

public void OutOfTime(){
	outOfTime = true;
}
public void Pauses(){
	// game.Pause calls back here, so a second call returns at once.
	if(pause == true)
		return;
	// The flag is set before calling game.Pause, so the callback into this method returns at the
	// guard above.
	pause = true;
	if(gameScript != null){
		gameScript.Pause();
	}
}
public void Clear(){
	clear = true;
}
}

/*
 * Drives a four-wheeled vehicle from on-screen touch buttons and the Space key. Each physics step
 * it sets motor and brake torque on the four wheel colliders and steers the front pair.
 * FixedUpdate first turns touches into gas, reverse and wheelAngle values, then picks one state:
 * full brake, driving, or idle half brake. Once crashed, lostObj, outOfTime, clear or pause is
 * set, driving stops. Crashed, LostObject and Pauses also notify the game component found in
 * Start.
 */
using UnityEngine;

[System.Serializable]
public class Car : MonoBehaviour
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
/// <summary>
/// Degrees per second of steering change. For example, turnSpeed 60 with a 0.02 s step moves the
/// wheels 1.2 degrees per step.
/// </summary>
public float turnSpeed;
 [HideInInspector]
public bool lostObj=false;
 [HideInInspector]
public bool crashed=false;
 [HideInInspector]
public bool outOfTime=false;
 [HideInInspector]
public bool clear=false;
 [HideInInspector]
public game gameScript;
 [HideInInspector]
public bool pause=false;

public GUITexture gasButton;
public GUITexture brakeButton;
public GUITexture leftTurnButton;
public GUITexture rightTurnButton;

public float originalWidth = 1024f;
public float originalHeight = 768f;

private Vector3 scale;

/// <summary>
/// Set to -1 while a finger rests on the brake button; the torque code treats it as reverse drive,
/// not braking.
/// </summary>
public int motorGeriTouch;
public int motorInputTouch;

public float brakePower=200;

 [HideInInspector]
private GameObject guideObj;
 [HideInInspector]
private GameObject hookObj;

 [HideInInspector]
private Guide guideScript;

private bool isConnected;

public float autoconnectDistance = 15;

public void Awake(){
	// GameObject.Find returns null for a missing name, and reading guiTexture then throws, so all
	// four named objects must be active in the scene.
	gasButton = GameObject.Find("gaz").guiTexture;
	brakeButton = GameObject.Find("firen").guiTexture;
	leftTurnButton = GameObject.Find("solyon").guiTexture;
	rightTurnButton = GameObject.Find("sagyon").guiTexture;
}

public void Start(){
    // Lowers the centre of mass slightly below the body origin to resist tipping, which Update
    // would count as a crash.
    rigidbody.centerOfMass = new Vector3(0,-0.05f,0);
    gameScript =  GameObject.FindGameObjectWithTag("game").GetComponent<game>();

    // Starts in the same idle state that FixedUpdate uses, with half brake and no motor, so the
    // car holds still until gas is pressed.
    backRight.brakeTorque = brakeTorque*0.5f;
    backLeft.brakeTorque = brakeTorque*0.5f;
    frontRight.brakeTorque = brakeTorque*0.5f;
    frontLeft.brakeTorque = brakeTorque*0.5f;

    backRight.motorTorque = 0;
    backLeft.motorTorque = 0;
    frontLeft.motorTorque = 0;
    frontRight.motorTorque = 0;
}

public void FixedUpdate (){
    int touchCount = Input.touchCount;
    
      // Touches are handled in order, and a later touch overwrites an earlier one. Only the
      // Stationary phase sets a value, so a moving finger leaves it unchanged. An Ended touch
      // anywhere on screen resets it, because that branch only checks the button exists.
      if(touchCount > 0){
        for(int i=0;i<touchCount;i++){
            
            if(Input.touches[i].phase == TouchPhase.Stationary && brakeButton.HitTest(Input.touches[i].position)) {
                            motorGeriTouch = -1;
            }
			else if(Input.touches[i].phase == TouchPhase.Ended && brakeButton != null) {
                            motorGeriTouch = 0;
            }                
            if(Input.touches[i].phase == TouchPhase.Stationary && gasButton.HitTest(Input.touches[i].position)) {
                            motorInputTouch = 1;
            }
			else if(Input.touches[i].phase == TouchPhase.Ended && gasButton != null) {
                            motorInputTouch = 0;
            }     	
            
            	// Steering ignores touch phase. The left rectangle is tested first, so a touch
            	// inside both only steers left.
            	if(leftTurnButton.GetScreenRect().Contains(Input.touches[i].position)){
            		if(wheelAngle > -maxAngle){
            			wheelAngle -= turnSpeed * Time.deltaTime;
            		} else {
            			wheelAngle = -maxAngle;
            		}
            		frontRight.steerAngle = wheelAngle;
            		frontLeft.steerAngle = wheelAngle;
            	} else if(rightTurnButton.GetScreenRect().Contains(Input.touches[i].position)){
            		if(wheelAngle < maxAngle){
            			wheelAngle += turnSpeed * Time.deltaTime;
            		} else {
            			wheelAngle = maxAngle;
            		}
            		frontRight.steerAngle = wheelAngle;
            		frontLeft.steerAngle = wheelAngle;
            	}
        }
    } else {
    	    // With no touches, both drive inputs drop to zero, but the steer angle is left as it
    	    // is.
    	    motorGeriTouch = 0;
        motorInputTouch = 0;
    
    }
    
     // Space or a cleared level applies full brake and cuts the motor, overriding every touch
     // input.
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
    	// Gas is tested before reverse, so when both are held the car drives forward.
    	if(motorInputTouch != 0  && crashed == false && lostObj == false && outOfTime == false && clear == false && pause == false){
    		
    		backRight.brakeTorque = 0;
    		backLeft.brakeTorque = 0;
    		frontRight.brakeTorque = 0;
    		frontLeft.brakeTorque = 0;
    	
    		// Inside FixedUpdate, Time.deltaTime is the fixed step. For example, maxTorque 5000 at
    		// 0.02 s gives 100 per wheel, so changing the physics step changes drive force.
    		backRight.motorTorque = maxTorque * motorInputTouch * Time.deltaTime;
    		backLeft.motorTorque = maxTorque * motorInputTouch * Time.deltaTime;
    		frontRight.motorTorque = maxTorque * motorInputTouch * Time.deltaTime;
    		frontLeft.motorTorque = maxTorque * motorInputTouch * Time.deltaTime;
    		
    	} else if(motorGeriTouch != 0  && crashed == false && lostObj == false && outOfTime == false && clear == false && pause == false){
    		
    		backRight.brakeTorque = 0;
    		backLeft.brakeTorque = 0;
    		frontRight.brakeTorque = 0;
    		frontLeft.brakeTorque = 0;
    	
    		backRight.motorTorque = maxTorque * motorGeriTouch * Time.deltaTime;
    		backLeft.motorTorque = maxTorque * motorGeriTouch * Time.deltaTime;
    		frontRight.motorTorque = maxTorque * motorGeriTouch * Time.deltaTime;
    		frontLeft.motorTorque = maxTorque * motorGeriTouch * Time.deltaTime;
    		
    	} else {
    		// Reached when there is no input or any status flag blocks driving. It applies half
    		// brake so the car slows to a stop.
    		backRight.brakeTorque =  brakeTorque*0.5f;
    		backLeft.brakeTorque =  brakeTorque*0.5f;
    		frontRight.brakeTorque = brakeTorque*0.5f;
    		frontLeft.brakeTorque = brakeTorque*0.5f;
    	
    		backRight.motorTorque = 0;
    		backLeft.motorTorque = 0;
    		frontLeft.motorTorque = 0;
    		frontRight.motorTorque = 0;
    		} 
    }
}
    
    


public void Update(){
	// The dot of the two up vectors is the cosine of the tilt, so below 0.5 means tilted more than
	// 60 degrees. Crashed then runs on every frame the car stays tilted.
	if(Vector3.Dot(transform.up, Vector3.up) < 0.5f){
		Crashed();
	}
}

public void OnCollisionEnter(Collision col){

	string otherTag = col.gameObject.tag;
	 if(otherTag == "cone"||otherTag == "baricade"||otherTag == "crate"||otherTag == "fence"||otherTag == "pole"||otherTag == "wall"||otherTag == "block"){
		 Crashed();
	}
}

/// <summary>
/// This method has no guard, so each call notifies the game again.
/// </summary>
public void Crashed(){
	crashed = true;
	if(gameScript != null){
		gameScript.Crashed();
	}
}

public void LostObject(){
	lostObj = true;
	if(gameScript != null){
		gameScript.CargoLost();
	}
}

/// <summary>
/// OutOfTime and Clear only set their flags; FixedUpdate reads them on the next step.
/// </summary>
public void OutOfTime(){
	outOfTime = true;
}
public void Clear(){
	clear = true;
}
public void Pauses(){
	pause = true;
	if(gameScript != null){
		gameScript.Pause();
	}
}
}

/*
 * Decides each frame whether the car is parked in this object's collider. It counts
 * carsensor-tagged objects inside the collider bounds and needs at least four of them plus a speed
 * under 0.5 km/h, then writes the result to game.carParked.
 */
using UnityEngine;

[System.Serializable]
public class CarParkingSpot : MonoBehaviour {

private bool parked=false;

private game gameScript;

public void Start(){
	gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
}

// Update is called once per frame
public void Update () {
	int found = 0;
  	Bounds bounds;

     // With no car-tagged object, carParked keeps its previous value.
     GameObject carObj = GameObject.FindGameObjectWithTag("car");
     GameObject[] carSensors;
     
        float carSpeed;
        
        if(carObj){   
	        // Bounds is an axis-aligned box, so a rotated collider tests against a box larger than
	        // its shape.
	        bounds = gameObject.collider.bounds;
	        
	        carSensors = GameObject.FindGameObjectsWithTag("carsensor");
	        foreach (GameObject carSensor in carSensors) {
	        if(bounds.Contains(carSensor.transform.position)) found ++;
	        }
            if(found >= 4){
                //Check if car is moving or not
                        
                carSpeed = carObj.rigidbody.velocity.magnitude * 3.6f;
                
                // Velocity in m/s times 3.6 gives km/h. For example, 0.1 m/s is 0.36 km/h, which
                // counts as parked.
                if(carSpeed < 0.5f){
                    gameScript.carParked = true;
                } else {
                    gameScript.carParked = false;
                }
            } else {
                gameScript.carParked = false;
            }
        }
}
}

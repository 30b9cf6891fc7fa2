/*
 * Checks each frame whether the car, or the trailer, rests inside this object's collider and
 * writes game.carParked or game.trailerParked. The car needs four carsensor objects inside and the
 * trailer five sensor objects, both at under 0.5 km/h. Start turns off trailer mode when parkCar
 * is set. Parking the car also sends ShowFreeGames to StartApp once.
 */
using UnityEngine;

[System.Serializable]
public class Garage : MonoBehaviour {

public GameObject StartApp;

public bool parkCar;

public bool parkTrailer = false;

[HideInInspector]
public bool AdsReady;

private game gameScript;

public void Start(){
	AdsReady=true;
	gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();
	// Car mode takes priority, so with both flags set in the inspector only the car check runs.
	if(parkCar == true)
		parkTrailer = false;
}

// Update is called once per frame
public void Update () {
    int found = 0;
  	Bounds bounds;
     
     if(parkCar == true){
     	GameObject carObj = GameObject.FindGameObjectWithTag("car");
     	GameObject[] carSensors;
     
        float carSpeed;
        
        if(carObj){   
	        bounds = gameObject.collider.bounds;
	        
	        carSensors = GameObject.FindGameObjectsWithTag("carsensor");
	        foreach (GameObject carSensor in carSensors) {
	        // Every carsensor object in the scene is counted, regardless of which object it
	        // belongs to.
	        if(bounds.Contains(carSensor.transform.position)) found ++;
	        }
            if(found >= 4){
                //Check if car is moving or not
                        
                carSpeed = carObj.rigidbody.velocity.magnitude * 3.6f;
                
                if(carSpeed < 0.5f){
                    gameScript.carParked = true;
                        // AdsReady is set only in Start, so this message is sent once even if the
                        // car parks again.
                        if(AdsReady==true)
                        {
                        StartApp.SendMessage("ShowFreeGames");
                        AdsReady=false;
                        }
                } else {
                    gameScript.carParked = false;
                }
            } else {
                gameScript.carParked = false;
            }
        }
     }
     
     if(parkTrailer == true){
      int found2 = 0;
  	Bounds bounds2;

     GameObject trailerObj = GameObject.FindGameObjectWithTag("trailer");
     GameObject[] trailerSensors;
     
        float trailerSpeed;
        
        if(trailerObj){   
	        bounds2 = gameObject.collider.bounds;
	        
	        trailerSensors = GameObject.FindGameObjectsWithTag("sensor");
	        foreach (GameObject trailerSensor in trailerSensors) {
	        if(bounds2.Contains(trailerSensor.transform.position)) found2 ++;
	        }
            // Needs five trailer sensors inside the bounds, compared with four for the car.
            if(found2 >= 5){
                //Check if trailer is moving or not
                        
                trailerSpeed = trailerObj.rigidbody.velocity.magnitude * 3.6f;
                
                if(trailerSpeed < 0.5f){
                    gameScript.trailerParked = true;
                } else {
                    gameScript.trailerParked = false;
                }
            } else {
                gameScript.trailerParked = false;
            }
        }
     
     }
     

}

}

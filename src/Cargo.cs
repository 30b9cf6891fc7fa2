/*
 * Tells whichever car script is on the car-tagged object that cargo was lost when the cargo hits
 * anything but a trailer or a crate.
 */
using UnityEngine;

[System.Serializable]
public class Cargo : MonoBehaviour {

private Car carScript;
private Car2 carScript2;

public void Awake () {
    // Lowers the centre of mass to keep the cargo from toppling.
    gameObject.rigidbody.centerOfMass = new Vector3(0, -0.35f, 0);
    carScript = GameObject.FindGameObjectWithTag("car").GetComponent<Car>();
    carScript2 = GameObject.FindGameObjectWithTag("car").GetComponent<Car2>();
}

public void OnCollisionEnter(Collision col){
    string tag = col.gameObject.tag;
    
    if(tag != "trailer" && tag != "crate"){
	    if(carScript != null){
			carScript.LostObject();
		} else if(carScript2 != null){
			carScript2.LostObject();
		}
    }
}
}

using UnityEngine;

[System.Serializable]
public class CarCamera : MonoBehaviour {

public float distance = 8f;
public float height = 3f;

private Transform target;

public void Start(){
	target = GameObject.FindGameObjectWithTag("car").transform;
}

// Follows the car from behind, at its distance and height.
public void Update(){
	transform.position = target.position - target.forward * distance + Vector3.up * height;
}

// Sent by Car2 when the trailer is hitched.
public void changeCameraDistance(float newDistance){
	distance = newDistance;
}
}

using UnityEngine;

[System.Serializable]
public class CameraChanger : MonoBehaviour {

public GUISkin skin; 
public Camera mainCamera;
public Camera rightCamera;
public Camera leftCamera;
public Camera frontCamera;
public int whichCamera = 1;
public Texture2D cameraTexture;
public float originalWidth = 640f;
public float originalHeight = 400f;
private Vector3 scale;

public void Start(){
	mainCamera.camera.enabled = true;
	frontCamera.camera.enabled = false;
	leftCamera.camera.enabled = false;
	rightCamera.camera.enabled = false;
}

public void OnGUI () {
	GUI.skin = skin; 
	
    //Set our matrix so GUI elements will be resized
    scale.x = Screen.width / originalWidth;
    scale.y = Screen.height / originalHeight;
    scale.z = 1;
    Matrix4x4 svMat = GUI.matrix; //save the current matrix
    
    //Substitute matrix - only scale is altered from standard
    GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
		
	// Placed 120 units in from the right edge of the design space, so it stays on screen.
	if(GUI.Button(new Rect(originalWidth - 120, 20, 100, 100), cameraTexture,"Camera")){
		whichCamera++;
		changeView();
	}		
	GUI.matrix = svMat; //restore the saved matrix
}

/// <summary>
/// Each check only advances if the previous camera is currently on, so the steps run in order main,
/// front, left, right and back to main at 5.
/// </summary>
public void changeView() {	
	if(mainCamera.GetComponent<Camera>().enabled == true && whichCamera == 2) {
		mainCamera.GetComponent<Camera>().enabled = false;
			frontCamera.GetComponent<Camera>().enabled = true;
	}
	
	if(frontCamera.GetComponent<Camera>().enabled == true && whichCamera == 3) {
		frontCamera.GetComponent<Camera>().enabled = false;
			leftCamera.GetComponent<Camera>().enabled = true;
	}
	
	if(leftCamera.GetComponent<Camera>().enabled == true && whichCamera == 4) {
		leftCamera.GetComponent<Camera>().enabled = false;
			rightCamera.GetComponent<Camera>().enabled = true;
	}
	
	if(rightCamera.GetComponent<Camera>().enabled == true && whichCamera == 5) {
		rightCamera.GetComponent<Camera>().enabled = false;
			mainCamera.GetComponent<Camera>().enabled = true;
		// Reset so the next press yields 2 again and restarts the cycle.
		whichCamera = 1;
	}
}
}

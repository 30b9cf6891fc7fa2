/*
 * Pulls the trailer guide onto the hook and then attaches it. MakeConnection freezes the guide and
 * records the start and hook positions. ConnectTrailer, run each physics step, slides the guide
 * toward the hook and parents it there. The kinematic flag marks a connection, and Update copies
 * it to game.connected every frame.
 */
using UnityEngine;

[System.Serializable]
public class Guide : MonoBehaviour {
/// <summary>
/// Fraction of the path covered per second. For example, 2 makes the slide take 0.5 s.
/// </summary>
public float connectSpeed;
   
private Vector3 cPos;
private Vector3 hookPos;

private float timer;

[HideInInspector]
public bool connect;
private GameObject hookObj;

private game gameScript;

public void Start(){
	gameScript = GameObject.FindGameObjectWithTag("game").GetComponent<game>();

}
public void Update () {
    if(gameObject.rigidbody.isKinematic){
    	gameScript.connected = true;
    } else {
    	gameScript.connected = false;
    }
}

public void FixedUpdate () {
    ConnectTrailer();
}

public void MakeConnection () {
    Debug.Log("Making Connection");
    rigidbody.isKinematic = true;
    cPos = transform.position;
    hookObj = GameObject.FindGameObjectWithTag("hook");
    hookPos = hookObj.transform.position;
    connect = true;
}
/// <summary>
/// Removes the parent and restores physics, which also makes Update report game.connected as false.
/// </summary>
public void DisconnectTrailer () {
    gameObject.transform.parent = null;
    rigidbody.isKinematic = false;
}

public void ConnectTrailer () {
    if(connect == true){
        if(timer < 1){
            timer += connectSpeed * Time.deltaTime;
            // The hook position is re-read each step so the target follows a moving hook, while
            // the start point cPos stays fixed.
            hookPos = hookObj.transform.position;
            transform.position = Vector3.Lerp(cPos, hookPos, timer);
        } else {
            // Snaps exactly onto the hook, then resets timer so the next connection starts from
            // zero.
            transform.position = hookPos;
            connect = false;
            timer = 0;
            gameObject.transform.parent = hookObj.transform;
        }
    }
}
}

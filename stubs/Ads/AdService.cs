// Stand-in for the ad service that the "StartApp" and "HarvesterCam" objects carry: it only prints
// that the free-games ad was asked for.
using UnityEngine;

public class AdService : MonoBehaviour
{
	public void ShowFreeGames()
	{
		Debug.Log("ad: free games asked for (" + gameObject.name + ")");
	}
}

using UnityEngine;

[System.Serializable]
public class SaveHelper : MonoBehaviour {

// Keeps the best star rating of each level under "Level<n>Stars".
public void OnLevelComplete(int level, int stars){
	string key = "Level" + level + "Stars";
	if(PlayerPrefs.GetInt(key) < stars)
		PlayerPrefs.SetInt(key, stars);
}
}

/*
 * Caches its RectTransform on wake and prints the screen height.
 */
using UnityEngine;

public class ScaleBackground : MonoBehaviour {
	RectTransform rt;  

	void Awake () {
		rt = GetComponent <RectTransform> (); 
		print (Screen.height);
	}
}

/*
 * Shows two large native ads, then after 15 seconds of scaled time loads scene index 1.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour {
	

	void Start () {
		
		StartCoroutine(LoadingScene ());

		AdsManagerLhr.Instace.ShowNativeLargeTopLeft ();
		AdsManagerLhr.Instace.ShowNativeLargeTopRight ();

	}
	
	void Update () {
		
	}
	
	IEnumerator LoadingScene(){
		
		
		yield return new WaitForSeconds(15);
		
		Application.LoadLevel(1);

	}
}

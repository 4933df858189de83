/*
 * Holds the level's run state. It reads the level number from preferences and lets LevelManager
 * lay out the level. While gameStat is Main, it counts the timer down and hands failure or
 * completion to GameButtonScript. Collision penalties reach the timer through TimeAddSub.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour {
	public GameStatus	gameStat;
	
	
	public int 					noOfPassengerIn;
	
	public List<GameObject>  	passengersIn;
	
	public Transform			currentStop;
	
	public LevelManager 		levelManager;
	public int					levelNo;
	public int					stageNo;
	
	public GameObject			lastStop;
	
	public bool 				isApplicationQuitting;
	
	public Text					timertext;
	public Text 				timeAS;
	public  float				timer;
	private float				startTime;
	
	public bool					lastLevel;

	public GameButtonScript 	btnScript;
	
	void Start () {
		levelNo  = PlayerPrefs.GetInt("LevelNo");
		// Stored numbers from 10 to 29 fold back by their tens, so 13 gives 3 and 27 gives 7.
		if(levelNo >= 10 && levelNo < 20){
			levelNo -= 10;
		}else if(levelNo >= 20 && levelNo < 30){
			levelNo -= 20;
		}
		// Stages 1 to 3 are scenes 2 to 4, after the loading screen and the menu.
		stageNo = Application.loadedLevel - 1;
		noOfPassengerIn = 0;
		levelManager.StartGame(levelNo);
		startTime = timer;
		if(PlayerPrefs.GetInt("Sound") == 0)	AudioListener.volume = 0;
	}
	
	void Update () {
		if(gameStat == GameStatus.Main){
			if(timer > 0f){
				timer -= Time.deltaTime;
				timertext.text = Mathf.Round(timer).ToString();
			}else if(timer 	<= 0f){
				btnScript.LevelFailed();
			}
			
			if(currentStop != null && lastStop.transform == currentStop){
				btnScript.LevelCompleted();
			}
		}
	}
	
	public void CheckPassengersIn(){
		// At the last stop every passenger is dropped. Elsewhere a random count is shown at the
		// stop, reparented, and removed from the front of the list.
		if(lastStop == currentStop.gameObject)
		{
			if(passengersIn.Count > 0){
				for (int i=0; i < passengersIn.Count ; i++) {
					passengersIn[i].SetActive(true);
					passengersIn[i].transform.parent = currentStop.parent;
				}
				
				// The i-- undoes the i++, so this removes index 0 until the list is empty,
				// decrementing noOfPassengerIn each time.
				for (int i=0; i< passengersIn.Count; i++) {
					passengersIn.Remove(passengersIn[i]);
					i--;
					noOfPassengerIn--;
				}
			}
		}
		else
		{
			int noOfPassengersout=Random.Range(1,passengersIn.Count);
			
			if(passengersIn.Count > 0){
				for (int i=0; i < noOfPassengersout ; i++) {
				passengersIn[i].SetActive(true);
					passengersIn[i].transform.parent = currentStop.parent;
			}
			
			for (int i=0; i< noOfPassengersout && passengersIn.Count > 0; ) {
				noOfPassengersout--;
				passengersIn.Remove(passengersIn[i]);
					noOfPassengerIn--;
			}
		}
	}
	}
	
	public void TimeAddSub(float timeAddSub){
		timeAS.text = Mathf.Round(timeAddSub).ToString();
		timeAS.gameObject.SetActive(true);
		timer += timeAddSub;
		StartCoroutine(DisableText());
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so while timeScale is 0 the popup stays up until play
	/// resumes.
	/// </summary>
	IEnumerator DisableText(){
		yield return new WaitForSeconds(1f);
		
		timeAS.gameObject.SetActive(false);
	}
}

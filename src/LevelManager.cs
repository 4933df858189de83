/*
 * Lays out one level from the levelNo array. StartGame moves the bus and station to the level's
 * pose, sets the timer, chains the stops through m_NextCheckpoint, and tells the game manager
 * which stop is last and whether this is the last level. It needs busStation, which Start looks
 * up, before it runs.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {
	
	public GameManagerScript 	gameManager;
	
	public Transform 			Bus;
	public Transform			busStation;
	
	[System.Serializable]
	public class Levels{
		public Checkpoint[]	stops;
		public Vector3		busPosition;
		public Vector3 		busRotation;
		public float		timeLapse;
	}
	
	public Levels[]				levelNo;
	
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		
		busStation = GameObject.FindGameObjectWithTag("Station").transform;
	}
	
	public void StartGame(int lNo){
		
		Bus.transform.position 	= levelNo[lNo].busPosition;
		Bus.transform.eulerAngles = levelNo[lNo].busRotation;
		
		
		busStation.transform.eulerAngles = levelNo[lNo].busRotation;
		busStation.transform.position = levelNo[lNo].busPosition;
		
		levelNo[lNo].stops[0].m_StartEnabled = true;
		
		levelNo[lNo].stops[0].transform.parent.parent.gameObject.SetActive(true);
		
		gameManager.timer = levelNo[lNo].timeLapse;
		
		// Every stop of the other levels also gets StartGame, before this level's stops are linked
		// and enabled.
		for (int j=0; j < levelNo.Length; j++) {
			if(j != lNo){
				for (int i=0; i < levelNo[j].stops.Length; i++) {
					levelNo[j].stops[i].StartGame();
				}
			}
		}
		
		
		for (int i=0; i < levelNo[lNo].stops.Length; i++) {
			
			if(i < levelNo[lNo].stops.Length-1){
				levelNo[lNo].stops[i].m_NextCheckpoint = levelNo[lNo].stops[i+1];
			}
			
			levelNo[lNo].stops[i].transform.parent.gameObject.SetActive(true);
			levelNo[lNo].stops[i].StartGame();
			if(i == levelNo[lNo].stops.Length - 1){
				gameManager.lastStop = levelNo[lNo].stops[i].gameObject;
				
			}
		}
		
		
		if( lNo == levelNo.Length - 1 ){
			gameManager.lastLevel = true;
		}
	}
}

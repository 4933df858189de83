/*
 * Penalises the car for collisions. A trigger with any of nine listed tags takes two seconds off
 * the game manager's timer and plays a crash or impact sound plus a scream at the car's position.
 * The accidented flag works as a cooldown shared by every branch: a hit sets it, and Update clears
 * it once timeLapse reaches timeToWait. So at most one penalty lands per cooldown window.
 */
using UnityEngine;

public class CarOther : MonoBehaviour {


	GameManagerScript	gameManager;
	public string		name;
	/// <summary>
	/// Set by a penalised hit; while true, every later trigger is ignored.
	/// </summary>
	private bool 		accidented;
	public float 		timeToWait;
	
	private float 		timeLapse;
	private float		med_Volume = .5f;
	
	public AudioClip 	people_screem;
	public AudioClip 	Crash_Sound;
	public AudioClip 	Impact_Sound;

	// Use this for initialization
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
	}

	// Update is called once per frame
	void Update () {
		// Counts only while accidented, and each hit resets timeLapse to 0. With timeToWait 3, the
		// car can be penalised again about 3 seconds after a hit.
		if(accidented){
			if(timeLapse < timeToWait){
				timeLapse += Time.deltaTime;
			}else{
				accidented = false;
			}
		}
	}
	
	void OnTriggerEnter(Collider col){
		
		// Buildings and other cars play Crash_Sound, and the street furniture tags below play
		// Impact_Sound. Each branch sets accidented, so later branches in the same call are
		// skipped.
		if(col.gameObject.tag == "Building" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Crash_Sound,transform.position);	
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "OtherCar" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Crash_Sound,transform.position);
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "Traffic_Light" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Impact_Sound,transform.position);	
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "Phone_Booth" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Impact_Sound,transform.position);
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "Garden_Bench" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Impact_Sound,transform.position);
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "Street_Lamps" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Impact_Sound,transform.position);
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "Barriers" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Impact_Sound,transform.position);
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "Palm" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Impact_Sound,transform.position);
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
		if(col.gameObject.tag == "Hydrant" && !accidented){
			gameManager.TimeAddSub( -2f);
			accidented = true;
			timeLapse = 0f;
			AudioSource.PlayClipAtPoint(Impact_Sound,transform.position);
			AudioSource.PlayClipAtPoint(people_screem,transform.position);
		}
	}
}

/*
 * Stops traffic when the player's bus is ahead. While the game runs and the bus is within
 * rayLength, each car casts forward from its first two children and records a Player or Collider
 * hit in Objtag. Every car then reads all OtherCar objects' Objtag. If any car is blocked, all
 * HOTween tweens pause globally and this car honks; otherwise tweens play and tyres spin.
 */
using UnityEngine;
using Holoville.HOTween;

public class CivilianCarAI : MonoBehaviour {
	
	private GameManagerScript	gameManager;
	private RaycastHit			hit;
	
	public string 				Objtag;
	public float				rayLength = 20f;
	
	public GameObject[] 		allCars;
	
	public bool					rayCasted;
	
	public float 				HonkLoopTime = 10f;
	
	private Transform			bus;
	public float				distanceFromBus;
	
	private float 				timehonkLapse;
	
	public Transform[]			tyres;
	public float				speedRotateTyre;
	
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManagerScript>();
		allCars = GameObject.FindGameObjectsWithTag("OtherCar");
		bus = GameObject.FindGameObjectWithTag("Player").transform;
		
		timehonkLapse = HonkLoopTime;
		
	}
	
	// Update is called once per frame
	void Update () {
		if( gameManager.gameStat == GameStatus.Main ){
			distanceFromBus = Vector3.Distance(transform.position,bus.position);
			
			if(distanceFromBus <= rayLength){
				
				// Child 0 is tried first, and child 1 only when child 0 misses or hits another
				// tag. Objtag is cleared when neither ray finds a blocking tag.
				if(Physics.Raycast(transform.GetChild(0).position,transform.forward,out hit, rayLength)){
					if(hit.collider.tag == "Collider" || hit.collider.tag == "Player"){
						Debug.DrawLine(transform.GetChild(0).position,hit.point,Color.red);
						Objtag = hit.collider.tag;
					}else{
						if(Physics.Raycast(transform.GetChild(1).position,transform.forward,out hit, rayLength)){
							if(hit.collider.tag == "Collider" || hit.collider.tag == "Player"){
								Debug.DrawLine(transform.GetChild(1).position,hit.point,Color.red);
								Objtag = hit.collider.tag;
							}else{
								Objtag = string.Empty;
							}
						}else{
							Objtag = string.Empty;
						}
					}
				}else{
					if(Physics.Raycast(transform.GetChild(1).position,transform.forward,out hit, rayLength)){
						if(hit.collider.tag == "Collider" || hit.collider.tag == "Player"){
							Debug.DrawLine(transform.GetChild(1).position,hit.point,Color.red);
							Objtag = hit.collider.tag;
						}else{
							Objtag = string.Empty;
						}
					}else{
						Objtag = string.Empty;
					}
				}
				
			}else{
				Objtag = string.Empty;
			}
			CheckEveryCarRay();
		}
	}
	
	private void CheckEveryCarRay(){
		// Stops at the first blocked car. With an empty allCars, the loop doesn't run and
		// rayCasted keeps its last value.
		for (int i=0; i < allCars.Length;i++) {
			if(allCars[i].GetComponent<CivilianCarAI>().Objtag == "Player" || allCars[i].GetComponent<CivilianCarAI>().Objtag == "Collider" ){
				rayCasted = true;
				break;
			}else{
				rayCasted = false;
			}
		}
		
		if(rayCasted){
			HOTween.Pause();
			Honking();
		}else{
			HOTween.Play();
			TyreMove();
		}
	}
	
	private void Honking(){
		
		// timehonkLapse starts at HonkLoopTime, so the first blocked frame honks at once. After
		// that it honks every HonkLoopTime seconds of blocked time.
		if(timehonkLapse >= HonkLoopTime){
			audio.Play();
			timehonkLapse = 0f;
		}else{
			timehonkLapse += Time.deltaTime;
		}
	}
	
	private void TyreMove(){
		for (int i=0; i < tyres.Length;i++) {
			// Turns each tyre about its local X by speedRotateTyre degrees per second; 360 gives
			// one turn a second.
			tyres[i].Rotate(new Vector3((Time.deltaTime*speedRotateTyre),0,0));
		}
	}
}

/*
 * Feeds CnControls virtual input into the controler on the same object each frame. Holding Jump
 * calls PointerDown, otherwise PointerUp is called, and the Horizontal axis goes to
 * SteerPointerDown.
 */
using UnityEngine;

public class CControls : MonoBehaviour {
	
	
	public controler					changeControls;
	
	public GameObject					gearUp;
	public GameObject					gearDown;
	
	public CnControls.SimpleButton		accControl;

	void OnEnable () {
		
		changeControls = GetComponent<controler>();
		
	}
	
	void Update () {
		
		if(CnControls.CnInputManager.GetButton("Jump")){
			changeControls.PointerDown();
		}else{
			changeControls.PointerUp();
		}
		
		changeControls.SteerPointerDown(CnControls.CnInputManager.GetAxis("Horizontal"));
		
	}
	
	/// <summary>
	/// Toggles gearVal between 1 and -1 and swaps the two indicators; any value below 1, such as 0,
	/// becomes 1.
	/// </summary>
	public void GearUpDown(){
		if(changeControls.gearVal < 1f){
			changeControls.gearVal = 1f;
			gearUp.SetActive(true);
			gearDown.SetActive(false);
		}else{
			changeControls.gearVal = -1f;
			gearUp.SetActive(false);
			gearDown.SetActive(true);
		}
	}

}

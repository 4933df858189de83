using UnityEngine;

/// <summary>
/// The bus's drive, beside its Rigidbody. CControls holds and releases the accelerator, steers
/// from -1 to 1 and sets gearVal (1 forward, -1 reverse). The speed is read back from the
/// rigidbody each frame, so a velocity that a stop or a passenger clears stays cleared.
/// </summary>
public class controler : MonoBehaviour {
	
	public float		gearVal = 1f;
	public float		topSpeed = 15f;
	public float		acceleration = 5f;
	public float		braking = 8f;
	public float		turnSpeed = 60f;
	
	private bool		accelerate;
	private float		steer;
	
	public void PointerDown(){
		accelerate = true;
	}
	
	public void PointerUp(){
		accelerate = false;
	}
	
	public void SteerPointerDown(float value){
		steer = value;
	}
	
	void Update () {
		Vector3 velocity = rigidbody.velocity;
		float speed = Vector3.Dot(velocity, transform.forward);
		if(accelerate){
			speed = Mathf.MoveTowards(speed, gearVal*topSpeed, acceleration*Time.deltaTime);
		}else{
			speed = Mathf.MoveTowards(speed, 0f, braking*Time.deltaTime);
		}
		// Turns in proportion to speed, so a standing bus does not turn and reverse steers back.
		transform.Rotate(0, steer*turnSpeed*speed/topSpeed*Time.deltaTime, 0);
		Vector3 forward = transform.forward*speed;
		rigidbody.velocity = new Vector3(forward.x, velocity.y, forward.z);
	}
}

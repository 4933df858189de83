using UnityEngine;

/// <summary>
/// Eases the camera to a point distance behind and height above its target, looking at it.
/// GameButtonScript switches it off while the game is paused, failed or completed.
/// </summary>
public class CamSmoothFollow : MonoBehaviour {
	
	public Transform	target;
	public float		distance = 10f;
	public float		height = 5f;
	public float		damping = 3f;
	
	void Update () {
		Vector3 wanted = target.position - target.forward*distance + Vector3.up*height;
		transform.position = Vector3.Lerp(transform.position, wanted, damping*Time.deltaTime);
		transform.LookAt(target);
	}
}

/*
 * Moves this rig sideways to follow a target car in LateUpdate, after other objects have moved
 * that frame, and plays animations on a child camera. Start records the local pose of the rig and
 * the camera so that Reset can restore them. Reset also clears target, which stops following until
 * target is set again.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
	
	public GameObject camera;
	public GameObject target;
	
	Vector3 target_pos;
	Vector3 move;
	
	private Vector3 initPosCamera;
	private Quaternion initRotateCamera;
	private Vector3 initPos;
	private Quaternion initRotate;
	
	public float limit = 0.6f;
	
	bool gameEnd = false;
	
	// Use this for initialization
	void Start () {
		initPos = transform.localPosition;
		initRotate = transform.localRotation;
		
		initPosCamera = camera.transform.localPosition;
		initRotateCamera = camera.transform.localRotation;
	}
	
	// Update is called once per frame
	void LateUpdate () {
		
		if ( target == null )
			return;
		
		if ( gameEnd == true )
		{
			target_pos = target.transform.position;
			// After GameEnd the rig closes 10% of the remaining x gap to the target each frame,
			// with no limit scaling.
			Vector3 pos = Vector3.Lerp(transform.position, target_pos, 0.1f);
			Vector3 pos2 = transform.position;
			pos2.x = pos.x;
			transform.position = pos2;
		}
		else
		{
			target_pos = target.transform.position;
			Vector3 temp = target_pos;
			Vector3 pos = transform.position;
			// Tracks only part of the target's sideways offset: a target at x 1.0 with limit 0.6
			// puts the rig at x 0.6.
			pos.x = temp.x * limit;
			transform.position = pos;
		}
	}
	
	public void GameEnd()
	{
		gameEnd = true;
	}
	
	public void PlayCamera(string aniname){
		
		camera.GetComponent<Animation>().Play(aniname);
	}
	
	public void Reset(){
		target = null;
		
		transform.localPosition = initPos;
		transform.localRotation = initRotate;
		
		camera.transform.localPosition = initPosCamera;
		camera.transform.localRotation = initRotateCamera;
		
		gameEnd = false;
	}
}

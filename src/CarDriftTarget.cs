/*
 * Each frame eases this object's x 20% of the way toward the target's x, then turns the target to
 * face along the level line from this object through it.
 */
using UnityEngine;

public class CarDriftTarget : MonoBehaviour {
	
	[SerializeField]
	public Transform target;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if ( target == null )
			return;
		
		Vector3 pos = Vector3.Lerp(this.transform.position, target.transform.position, 0.2f);
		pos.y = this.transform.position.y;
		pos.z = this.transform.position.z;
		this.transform.position = pos;
		
		Vector3 originPos;
		originPos = new Vector3(this.transform.position.x, target.transform.position.y, this.transform.position.z);
		
		Vector3 newLookAt;
		
		// Mirrors origin through the target: with this object at x 0 and the target at x 1 on the
		// same z, the look point is at x 2.
		newLookAt = target.transform.position * 2 - originPos;
		
		target.transform.LookAt(newLookAt);
	}
}

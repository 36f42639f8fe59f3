/*
 * Raises a background segment from below into place as it appears, and stores the kind index that
 * BGManager uses to pool it.
 */
using UnityEngine;
using System.Collections;

public class BG_Road : MonoBehaviour {

	public int index;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ShowFromBottom(float moveSpeed)
	{
		StartCoroutine(RunShowFromBottom(moveSpeed));
	}
					
	IEnumerator RunShowFromBottom(float moveSpeed){
		
		Vector3 pos = transform.position;
		float y = 3;
		pos.y = -y;
		transform.position = pos;
		float time = 0;
		float timeDelta = 0.01666f;
		// The rise covers 3 units over the time needed to scroll 6.2 units, so moveSpeed 6.2 gives
		// 3 units per second. The y value is clamped at 0, and the loop ends after about one
		// second.
		float speed = y / (6.2f / moveSpeed);
		while (true)
		{
			if ( time > 1.0f )
				break;
			
			pos = transform.position;
			pos.y += timeDelta * speed;
			if ( pos.y > 0 )
				pos.y = 0;
			transform.position = pos;
			yield return new WaitForSeconds(timeDelta);
			time += timeDelta;
		}
	}
}

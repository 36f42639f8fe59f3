using UnityEngine;

public class CameraLookat : MonoBehaviour {
	
	[SerializeField]
	public Transform target;
	
	// Use this for initialization
	void Start () {
		target = GameManager.instance.mainCamera.camera.gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.LookAt(target);
	}
}

/*
 * Keeps a row of background segments scrolling toward -z and recycles them through per-kind pools.
 * InitBG must run first, since it fills BgPool with count inactive clones of each prefab in BG.
 * StartMoveBG puts any active segments back in their pools and starts SetBG, which lays out count
 * random segments and then starts the player's car. While SetMoveBG(true) holds, Update moves the
 * segments by moveSpeed per second and hands one that drops below minZ to GoToBack. GoToBack swaps
 * it for a random pooled segment placed ahead of the front-most one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BGManager : MonoBehaviourSingleton<BGManager> {
	
	public GameObject[] BG;
	public int count;
	
	private List<GameObject> BGList = new List<GameObject>();
	private List<Vector3> initPosisionList = new List<Vector3>();
	private bool started = false;
	public float bg_length = 6.2f;
	
	private float minZ;
	private float moveSpeed;
	
	Dictionary<int, List<GameObject>> BgPool = new Dictionary<int, List<GameObject>>();
	
	void Start () {
		minZ = -20;
	}
	
	void Update () {
		
		if ( started == true )
		{
			float moveVector = Time.deltaTime * moveSpeed;
			int backIndex = -1;
			float topZ = -10;
			// Loops over count, not BGList.Count, so BGList must hold count segments. If several
			// segments fall below minZ in one frame, only the last is recycled now and the others
			// on later frames.
			for ( int i = 0; i < count; i++ )
			{
				Vector3 pos = BGList[i].transform.position;
				pos.z -= moveVector;
				
				if ( pos.z < minZ )
					backIndex = i;
				
				if ( topZ < pos.z )
					topZ = pos.z;
				
				BGList[i].transform.position = pos;
			}
			
			if ( backIndex >= 0 )
				GoToBack(backIndex, topZ);
		}
	}
	
	public void InitBG()
	{
		for ( int i = 0; i < BG.Length; i++ )
		{
			List<GameObject> bgPool = new List<GameObject>();
			BgPool.Add(i, bgPool);
			
			for ( int j = 0; j < count; j++ )
			{
				GameObject bg = Instantiate(BG[i]);
				bg.SetActive(false);
				bg.transform.parent = this.transform;
				bgPool.Add(bg);
				// The kind index lets GoToBack and StartMoveBG return a segment to the pool it
				// came from.
				bg.GetComponent<BG_Road>().index = i;
			}
		}
	}
	
	void GoToBack(int backIndex, float topZ){
		BGList[backIndex].SetActive(false);
		int kind = BGList[backIndex].GetComponent<BG_Road>().index;
		BgPool[kind].Add(BGList[backIndex]);
		BGList.Remove(BGList[backIndex]);
		
		int topKind = Random.Range(0, BgPool.Count);
		GameObject topBG = BgPool[topKind][0];
		topBG.SetActive(true);
		BgPool[topKind].RemoveAt(0);
		BGList.Add(topBG);
		
		Vector3 pos = topBG.transform.position;
		// Placed one length past the front-most segment as moved this frame, so with bg_length 6.2
		// and topZ 19.8 it lands at z 26.
		pos.z = topZ + bg_length;
		topBG.transform.position = pos;
		topBG.GetComponent<BG_Road>().ShowFromBottom(moveSpeed);
	}
	
	IEnumerator SetBG(float time, bool createStepBy){
		
		float term = time / count;
		for ( int i = 0; i < count; i++ )
		{	
			int kind = Random.Range(0, BgPool.Count);
			GameObject bg = BgPool[kind][0];
			bg.SetActive(true);
			BgPool[kind].RemoveAt(0);
			BGList.Add(bg);
			
			Vector3 pos = BGList[i].transform.position;
			pos.x = 0;
			pos.y = 0;
			// With bg_length 6.2 the segments sit at z = -5, 1.2, 7.4, 13.6 and so on.
			pos.z = -5 + i * bg_length;
			BGList[i].transform.position = pos;
			
			if ( createStepBy == true )
				BGList[i].GetComponent<BG_Road>().ShowFromBottom(moveSpeed);
			
			if ( createStepBy == true )
				yield return new WaitForSeconds(term);
		}
		
		GameManager.instance.StartMyCar();
	}
	
	public void StartMoveBG(float time, bool createStepBy = false){
		for ( int i = 0; i < BGList.Count; i++ )
		{
			BGList[i].SetActive(false);
			BgPool[BGList[i].GetComponent<BG_Road>().index].Add(BGList[i]);
		}
		BGList.Clear();
		
		StartCoroutine(SetBG(time, createStepBy));
	}
	
	public void SetMoveBG(bool flag){
		started = flag;
	}
	
	public void SetSpeed(float speed){
		this.moveSpeed = speed;
	}
}

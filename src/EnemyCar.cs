/*
 * Runs one pooled enemy car. It travels toward -z, is scored when a bumper trigger hits it, and
 * then goes back to EnemyCarManager's pool. The spawner calls SetVelocity, SetScale and SetCoin,
 * and EnemyCarManager calls Reset when it reuses the car. The hitted flag stops movement and
 * further hits until Reset clears it. Timer performs the delayed removal and the release to the
 * pool.
 */
using UnityEngine;
using System.Collections;

public class EnemyCar : MonoBehaviour {
	
	public GameObject car;
	
	[SerializeField]
	private GameObject Coin;
	[SerializeField]
	private ParticleSystem Coin_Get;
	
	GameManager gm_mrg;
	
	private bool hitted;
	
	private float ySpeed;
	private float xSpeed;
	private float defaultScale;
	
	private float dir;
	
	[HideInInspector]
	public int carIndex = 0;
	
	Vector3 initPos;
	Quaternion initRotate;
	
	Vector3 coin_initPos;
	Quaternion coin_initRotate;
	
	public int getGold;
	public int getGoldCritical;
	
	/// <summary>
	/// Records the local pose of the model and the coin once, so Reset can undo hit animations that
	/// move them.
	/// </summary>
	void Awake(){
		gm_mrg = GameObject.Find("GameManager").GetComponent<GameManager>();
		
		initPos = car.transform.localPosition;
		initRotate = car.transform.localRotation;
		
		coin_initPos = Coin.transform.localPosition;
		coin_initRotate = Coin.transform.localRotation;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void LateUpdate(){
		if ( !hitted )
		{
			Vector3 pos = transform.position;
			pos.x += Time.deltaTime * xSpeed;
			pos.z -= Time.deltaTime * ySpeed;
			this.transform.position = pos;
			
			// A car that passes z -10 without being hit counts as a failure and is released at
			// once.
			if ( pos.z < -10 )
			{
				StartCoroutine(Timer(0));
				
				gm_mrg.SetFail();
				
				hitted = true;
			}
		}
	}
	
	void OnTriggerEnter(Collider collision) {
		// Hits count only while a game is running, and only once per car, because both branches
		// set hitted.
		if ( !MonoBehaviourSingleton<GameManager>.instance.IsGameStart )
			return;
		
		if ( hitted == true )
			return;
		
		if ( collision.gameObject.tag == "Bumper" ){
			gm_mrg.RemoveEnemyCar(this.gameObject);
			gm_mrg.SetScore(this.gameObject);
			MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_CarCrash);
			
			
			// Gold is paid only if SetCoin showed the coin for this car.
			if ( Coin.activeSelf == true )
			{
				gm_mrg.AddGold(getGold);
				MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_GetCoinPlay);
			}
			
			
			
			// The side of the car that the bumper struck picks the animation, the camera shot and
			// the sign passed to MyCarEffect. BumperCore hits pass 0.
			if ( collision.gameObject.transform.position.x < this.transform.position.x ){
				car.GetComponent<Animation>().Play("HitRight_01");
				gm_mrg.PlayCamera("Camera_Right_01");
				gm_mrg.MyCarEffect(1);
			}
			else{
				car.GetComponent<Animation>().Play("HitLeft_01");
				gm_mrg.PlayCamera("Camera_Left_01");
				gm_mrg.MyCarEffect(-1);
			}
			
			StartCoroutine(Timer(0.5f));
			
			hitted = true;
			
			Coin.GetComponent<Animation>().Play("Coin_Get_01");
			Coin_Get.gameObject.SetActive(true);
		}
		else if ( collision.gameObject.tag == "BumperCore" ){
			gm_mrg.RemoveEnemyCar(this.gameObject);
			gm_mrg.SetCriticalScore(this.gameObject);
			MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_CarCrash);
			MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_CarCrashCritical);
			
			if ( Coin.activeSelf == true )
			{
				gm_mrg.AddGold(getGoldCritical);
				MonoBehaviourSingleton<SoundManager>.instance.PlaySound(SoundManager.SoundType.SoundEffece_GetCoinPlay);
			}
			
			
			car.GetComponent<Animation>().Play("HitSuccess");
			
			gm_mrg.PlayCamera("Camera_Critical_01");
			gm_mrg.MyCarEffect(0);
			
			StartCoroutine(Timer(0.5f));
			
			hitted = true;
			
			Coin.GetComponent<Animation>().Play("Coin_Get_01");
			Coin_Get.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Waits time seconds, then removes the car from GameManager and returns it to the pool. Hits
	/// wait 0.5 seconds while their animations run.
	/// </summary>
	IEnumerator Timer(float time){
		
		yield return new WaitForSeconds(time);
		
		gm_mrg.RemoveEnemyCar(this.gameObject);
		MonoBehaviourSingleton<EnemyCarManager>.instance.ReleaseEnemyCar(this.gameObject);
	}
	
	public void SetScale(float scale)
	{
		defaultScale = scale;
		transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
	}
	
	public void SetVelocity(float vel, float targetX){
		
		float distX = targetX - this.transform.position.x;
		// This is the time to reach z 0 at vel, and xSpeed covers the x gap in that time. For
		// example, z 20 and vel 10 give 2 seconds, and moving from x 0 to targetX -3 gives xSpeed
		// -1.5.
		float time = Mathf.Abs(this.transform.position.z) / vel;
		xSpeed = Mathf.Abs(distX) / time;
		
		if ( distX < 0 ) dir = -1;
		else dir = 1;
		
		xSpeed = xSpeed * dir;
		ySpeed = vel;
	}
	
	public void SetCoin(int prob){
		// Range(0, 100) gives 0 to 99, so prob is a percent chance. A value of 30 shows the coin
		// in 30 of 100 cases, 100 or more always shows it, and 0 or less never does.
		if ( UnityEngine.Random.Range(0, 100) < prob )
		{
			Coin.SetActive(true);
			Coin.GetComponent<Animation>().Play("Coin_normal_01");
			Coin_Get.gameObject.SetActive(false);
		}
		else
		{
			Coin.SetActive(false);
		}
	}
	
	public void Reset(){
		hitted = false;
		
		Coin.SetActive(false);
		Coin_Get.gameObject.SetActive(false);
		
		car.GetComponent<Animation>().Stop();
		
		car.transform.localPosition = initPos;
		car.transform.localRotation = initRotate;
		
		Coin.transform.localPosition = coin_initPos;
		Coin.transform.localRotation = coin_initRotate;
	}
}

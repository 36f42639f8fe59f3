/*
 * Drives one car's visuals: which particle effects are on, its scale and its material. Awake hides
 * every effect and caches the renderer's material so that SetMat can restore it later. SetStart
 * and GameEnd switch the run effects on and off. SetScale and SetCritical grow the car from a
 * critical table, and Effect plays a timed hit effect with a bumper animation.
 */
using UnityEngine;
using System.Collections;


public class MyCar : MonoBehaviour {

	public string CarName = string.Empty;
	[SerializeField]
	public int CarType;

	[SerializeField]
	public GameObject bumper;

	[SerializeField]
	public ParticleSystem part_dust;

	[SerializeField]
	public ParticleSystem part_stream;

	[SerializeField]
	public ParticleSystem part_left;

	[SerializeField]
	public ParticleSystem part_right;

	[SerializeField]
	public ParticleSystem part_critical;

	[SerializeField]
	public ParticleSystem part_gameend;

	[SerializeField]
	public Renderer renderer;


	/// <summary>
	/// Material captured in Awake; SetMat(null) puts it back after a substitute has been applied.
	/// </summary>
	private Material defaultMat;

	private int carIndex;
	/// <summary>
	/// Set to the car's position in the inventory list, where 0 is the random box and cars start at
	/// 1.
	/// </summary>
	public int  CarIndex{
		get{ return carIndex; }
		set{ carIndex = value; }
	}

	/// <summary>
	/// Base scale kept by SetScale so that SetCritical can add to it without being passed it again.
	/// </summary>
	private float defaultScale = 0.3f;

	private GameManager gm_mrg;

	private int criticalLevel;

	void Awake () {
		gm_mrg = GameObject.Find ("GameManager").GetComponent<GameManager>();

		if (part_dust != null) {
			part_dust.gameObject.SetActive (false);
		}
		if (part_stream != null) {
			part_stream.gameObject.SetActive (false);
		}
		if (part_left != null) {
			part_left.gameObject.SetActive (false);
		}
		if (part_right != null) {
			part_right.gameObject.SetActive (false);
		}
		if (part_critical != null) {
			part_critical.gameObject.SetActive (false);
		}
		if (part_gameend != null) {
			part_gameend.gameObject.SetActive (false);
		}
		if (renderer != null) {
			renderer.sortingLayerName = "Default";
			renderer.sortingOrder = 0;

			defaultMat = renderer.material;
		}

	}

	void Start () {
		
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Unlike Awake, these calls have no null checks, so the three effects must be assigned.
	/// </summary>
	public void SetStart(bool enable){
		if (enable) {
			part_dust.gameObject.SetActive (true);
			part_stream.gameObject.SetActive (true);
			part_gameend.gameObject.SetActive (false);
		} else {
			part_dust.gameObject.SetActive (false);
			part_stream.gameObject.SetActive (false);
			part_gameend.gameObject.SetActive (false);
		}

	}

	public void GameEnd(){
		part_gameend.gameObject.SetActive (true);
		part_dust.gameObject.SetActive (false);
	}

	/// <summary>
	/// Level 0 gives the plain scale; level n adds criticalTable[n-1] on each axis, so scale 0.3
	/// with an entry of 0.1 gives 0.4.
	/// </summary>
	public void SetScale(float scale, int critical){
		this.defaultScale = scale;
		criticalLevel = critical;
		if (criticalLevel == 0) {
			gameObject.transform.localScale = new Vector3 (this.defaultScale, this.defaultScale, this.defaultScale);
		} else {
			gameObject.transform.localScale = new Vector3 (this.defaultScale, this.defaultScale, this.defaultScale) +
			                                  new Vector3 (GameConfig.instance.criticalTable [criticalLevel - 1], GameConfig.instance.criticalTable [criticalLevel - 1], GameConfig.instance.criticalTable [criticalLevel - 1]);
		}

	}

	/// <summary>
	/// Same as SetScale but keeps the stored base scale.
	/// </summary>
	public void SetCritical(int critical){
		criticalLevel = critical;
		if (criticalLevel == 0) {
			gameObject.transform.localScale = new Vector3 (this.defaultScale, this.defaultScale, this.defaultScale);
		} else {
			gameObject.transform.localScale = new Vector3 (this.defaultScale, this.defaultScale, this.defaultScale) +
			new Vector3 (GameConfig.instance.criticalTable [criticalLevel - 1], GameConfig.instance.criticalTable [criticalLevel - 1], GameConfig.instance.criticalTable [criticalLevel - 1]);
		}
	}

	/// <summary>
	/// speed1 sets the dust particles' start speed and speed2 becomes the stream's maximum emission
	/// rate.
	/// </summary>
	public void SetBGSpeed(float speed1, float speed2){
		ParticleSystem.EmissionModule em = part_stream.emission;
		ParticleSystem.MinMaxCurve curve;
		curve = new ParticleSystem.MinMaxCurve ();

		part_dust.startSpeed = speed1;

		curve.constantMax = speed2;
		em.rate = curve;
	}

	/// <summary>
	/// -1 is left, 0 critical and 1 right; any other value does nothing.
	/// </summary>
	public void Effect(int dir){
		if (dir == -1) {
			part_left.gameObject.SetActive (true);
			StartCoroutine (WaitStop (part_left.duration, part_left.gameObject));
			PlayAni ("Police_Hit_Left_01");
		} else if (dir == 0) {
			part_critical.gameObject.SetActive (true);
			StartCoroutine (WaitStop (part_critical.duration, part_critical.gameObject));
			PlayAni ("Police_Hit_Critical_01");
		}else if (dir == 1) {
			part_right.gameObject.SetActive (true);
			StartCoroutine (WaitStop (part_right.duration, part_right.gameObject));
			PlayAni ("Police_Hit_Right_01");
		}
	}

	/// <summary>
	/// Hides the effect once its duration has passed, so the next Effect call can switch it on
	/// again.
	/// </summary>
	IEnumerator WaitStop(float time, GameObject obj){
		yield return new WaitForSeconds (time);
		obj.SetActive (false);
	}

	public void PlayAni(string name, bool loop = false){
		bumper.GetComponent<Animation> ().Play (name);
	}

	public void SetMat(Material mat){
		if (mat == null) {
			if (renderer != null)
				renderer.material = defaultMat;
		} else {
			if (renderer != null)
				renderer.material = mat;
		}
	}

	public void StopAni(){
		bumper.GetComponent<Animation> ().Stop ();
		// Puts the bumper back at the y rotation of -180 that the animation may have changed.
		bumper.transform.rotation = Quaternion.Euler(new Vector3(0.0f, -180.0f, 0.0f));
	}
	
}

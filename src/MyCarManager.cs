/*
 * Runs the car inventory: one row with a random box followed by the car prefabs, viewed by a
 * camera that slides along x. InitInventory builds the row once and sets the camera limits, and
 * LoadMyCarInfo depends on the finished row to check the saved selection. Update eases the camera
 * after drags and picks the car nearest the camera as the current one, scaling it up and updating
 * the labels. The owned cars and the selection are stored in PlayerPrefs, with CarList index i
 * matching MyCarList[i-1].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyCarManager : MonoBehaviourSingleton<MyCarManager> {

	[System.Serializable]
	public class MyCarInfo{
		public GameObject car;
	}

	public GameObject randomCarBox;

	[SerializeField]
	public GameObject carController;

	[SerializeField]
	public GameObject camera;

	public string myCarResPath;

	/// <summary>
	/// Loaded prefabs; entry i is the car at CarList index i+1.
	/// </summary>
	private GameObject [] MyCarList;

	/// <summary>
	/// CarList indices of owned cars, saved as an '&amp;'-joined string.
	/// </summary>
	private List<int> mycarGetList = new List<int>();
	private int defaultCarIndex = 1;
	/// <summary>
	/// Instances in row order; index 0 is the random box.
	/// </summary>
	private List<GameObject> CarList = new List<GameObject>();

	private int currentIndex;
	public float selectScale = 1.5f;

	private int selectMyCarIndex;

	public Material defaultMat;
	public Material blackMat;
	// Use this for initialization

	void Start () {
	}

	float cameraMin;
	float cameraMax;
	
	// Update is called once per frame
	void Update () {
		// Before InitInventory the list is empty, so the centre check would fail.
		if (Init) {
			CheckCenterCar ();
		}
		// Drag motion decays by 15% per frame and the camera is kept within [cameraMin,
		// cameraMax]; an x of 1 moves the camera by -0.85 on the next frame.
		if (Mathf.Abs (cameraMove.x) > 0) {
			cameraMove = Vector3.Lerp (cameraMove, Vector3.zero, 0.15f);
			Vector3 t = camera.transform.position;
			t -= cameraMove;
			if (t.x < cameraMin) {
				t.x = cameraMin;
			}
			if (t.x > cameraMax) {
				t.x = cameraMax;
			}
			camera.transform.position = t;
		}
	}

	Vector3 cameraMove;

	public void MoveCamera(Vector3 move){
		// A new drag replaces the current one only when it is stronger or points the other way, so
		// small moves don't cut off a larger glide.
		if (cameraMove.magnitude < move.magnitude
			|| (cameraMove.x < 0 && move.x > 0)
			|| (cameraMove.x > 0 && move.x < 0)) {
			cameraMove = move;
		}
	}

	/// <summary>
	/// Compares the camera's x with the current car and its neighbours; whichever neighbour is
	/// closer becomes current, swapping the enlarged scale and the labels.
	/// </summary>
	private void CheckCenterCar(){
		int left = currentIndex - 1;
		int center = currentIndex;
		int right = currentIndex + 1;
		int last = currentIndex;
		if (left < 0)
			left = 0;

		if (right >= CarList.Count)
			right = CarList.Count - 1;

		float camera_x = camera.transform.position.x;
		float center_x = CarList [currentIndex].transform.position.x;
		float left_x = center_x - 10;
		float right_x = center_x + 10;
		if (left >= 0) {
			left_x = CarList [left].transform.position.x;
		}
		if (right < CarList.Count) {
			right_x = CarList [right].transform.position.x;
		}
		float left_Diff = Mathf.Abs (camera_x - left_x);
		float center_Diff = Mathf.Abs (camera_x - center_x);
		float right_Diff = Mathf.Abs (camera_x - right_x);

		if (left_Diff < center_Diff) {
			CarList [currentIndex].transform.localScale /= selectScale;
			currentIndex = left;
			CarList [currentIndex].transform.localScale *= selectScale;

			// Index 0 is the box, which shows the gold cost instead of a car name.
			if (currentIndex == 0) {
				MonoBehaviourSingleton<GameManager>.instance.InvenGold.SetActive (true);
				MonoBehaviourSingleton<GameManager>.instance.label_InvenGold.text = MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint + "/" + MonoBehaviourSingleton<GoldManager>.instance.carRandomBoxGoldPrice;
				MonoBehaviourSingleton<GameManager>.instance.label_InvenCarName.text = "Random Box";
			}else{
				MonoBehaviourSingleton<GameManager>.instance.InvenGold.SetActive (false);
				MonoBehaviourSingleton<GameManager>.instance.label_InvenCarName.text = CarList [currentIndex].GetComponent<MyCar> ().CarName;
				CarList [currentIndex].GetComponent<MyCar> ().PlayAni ("Car_Selected_01");
			}

			// The box has no bumper animation, so only a car that was previously selected is
			// stopped.
			if (last > 0) {
				CarList [last].GetComponent<MyCar> ().StopAni ();
			}
		}
		if (right_Diff < center_Diff) {
			CarList [currentIndex].transform.localScale /= selectScale;
			currentIndex = right;
			CarList [currentIndex].transform.localScale *= selectScale;
			if (currentIndex == 0) {
				MonoBehaviourSingleton<GameManager>.instance.InvenGold.SetActive (true);
				MonoBehaviourSingleton<GameManager>.instance.label_InvenGold.text = MonoBehaviourSingleton<GoldManager>.instance.GetGoldPoint + "/" + MonoBehaviourSingleton<GoldManager>.instance.carRandomBoxGoldPrice;
			}else{
				MonoBehaviourSingleton<GameManager>.instance.InvenGold.SetActive (false);
				MonoBehaviourSingleton<GameManager>.instance.label_InvenCarName.text = CarList [currentIndex].GetComponent<MyCar> ().CarName;
				CarList [currentIndex].GetComponent<MyCar> ().PlayAni ("Car_Selected_01");
			}
			if (last > 0) {
				CarList [last].GetComponent<MyCar> ().StopAni ();
			}
		}
	}

	private bool Init = false;

	public void InitInventory(){
		if (Init)
			return;
		GameObject box = GameObject.Instantiate (randomCarBox);
		box.transform.parent = carController.transform;
		// The box sits at local x -2 and the cars at 0, 2, 4 and so on, which is why cameraMin is
		// -2.
		box.transform.localPosition = Vector3.zero + new Vector3 (-2.0f, 0, 0);
		CarList.Add (box);

		MyCarList = Resources.LoadAll<GameObject> (myCarResPath);
		for (int i = 0; i < MyCarList.Length; ++i) {
			// The same index is set on the prefab, so cars returned by RandomBoxCar can be matched
			// in MoveToTarget.
			MyCarList [i].GetComponent<MyCar> ().CarIndex = i+1;
			GameObject car = GameObject.Instantiate (MyCarList [i]);
			car.transform.parent = carController.transform;
			car.transform.localPosition = Vector3.zero + new Vector3 (2.0f * i, 0, 0);
			car.GetComponent<MyCar>().CarIndex = i+1;

			CarList.Add (car);
		}

		currentIndex = 0; 
		Init = true;
		cameraMin = -2.0f;
		cameraMax = CarList [CarList.Count - 1].transform.position.x;
	}

	/// <summary>
	/// Owned cars and the default car get their own material, and the rest get blackMat to show
	/// they are locked; all scales reset and the current entry is enlarged.
	/// </summary>
	public void UpdateMyCarInfo(){
		CarList [0].transform.localScale = Vector3.one;
		if (currentIndex == 0) {
			CarList [0].transform.localScale *= selectScale;
		}
		for (int i = 1; i < CarList.Count; ++i) {
			bool contain = false;
			for (int j = 0; j < mycarGetList.Count; ++j) {
				if (i == mycarGetList [j]) {
					contain = true;
					break;
				}
			}
			if (contain || i == defaultCarIndex) {
				CarList [i].GetComponent<MyCar> ().SetMat (null);
			} else {
				CarList [i].GetComponent<MyCar> ().SetMat (blackMat);
			}
			CarList [i].transform.localScale = Vector3.one;
			if (i == currentIndex) {
				CarList [i].transform.localScale *= selectScale;
			}
		}
	}

	public void LoadMyCarInfo(){
		mycarGetList.Clear ();
		// A saved value outside 1 to Count-1 falls back to the default car, so this must run after
		// InitInventory.
		selectMyCarIndex = PlayerPrefs.GetInt ("MySelectCar", defaultCarIndex);
		if (selectMyCarIndex <= 0 || selectMyCarIndex >= CarList.Count)
			selectMyCarIndex = defaultCarIndex;
		
		string carListString = PlayerPrefs.GetString ("MyBuyCarList");
		// The trailing '&' written by SaveMyCarList leaves an empty piece that TryParse skips, so
		// "2&5&" gives [2, 5].
		string [] sArr =carListString.Split('&');
		for (int i=0; i<sArr.Length; i++) {
			int temp = 0;
			if (int.TryParse (sArr [i], out temp)) {
				mycarGetList.Add (temp);
			}
		}
	}

	public void SaveMyCarList(){
		string carListString = string.Empty;
		for (int i = 0; i < mycarGetList.Count; ++i) {
			carListString += mycarGetList [i]+"&";
		}
		PlayerPrefs.SetString ("MyBuyCarList", carListString);
		
	}

	public void SaveMySelectCar(){
		PlayerPrefs.SetInt ("MySelectCar", currentIndex);
	}



	/// <summary>
	/// Returns null if the gold purchase fails. Otherwise it picks a prefab, makes its row slot
	/// current, records it as owned if it is new and saves the list.
	/// </summary>
	public GameObject RandomBoxCar(){
		if (MonoBehaviourSingleton<GoldManager>.instance.BuyCar () == false)
			return null;
		// Integer Range excludes the upper bound, so the draw is 0 to Length-1 and the +1 turns it
		// into a row index.
		int random = UnityEngine.Random.Range (0, MyCarList.Length);
		GameObject findCar = MyCarList [random];
		random += 1;
		currentIndex = random;
		bool contain = false;
		for (int i = 0; i < mycarGetList.Count; ++i) {
			if (mycarGetList [i] == random)
				contain = true;
		}
		if (!contain) {
			mycarGetList.Add (random);
		}
		SaveMyCarList ();

		return findCar;
	}

	public void ResetInven(){
		PlayerPrefs.SetInt ("MySelectCar", defaultCarIndex);
		mycarGetList.Clear ();
		SaveMyCarList ();
	}

	/// <summary>
	/// Uses the offset of 1 between row index and prefab index.
	/// </summary>
	public GameObject GetSelectCar(){
		return MyCarList [selectMyCarIndex-1];
	}

	/// <summary>
	/// Returns null for the box or a locked car; a usable car is saved as the selection.
	/// </summary>
	public GameObject SelectCar(){
		if (currentIndex == 0) {
			return null;
		}
		if (currentIndex == defaultCarIndex) {
			SaveMySelectCar ();
			return CarList [currentIndex];
		}
		for (int i = 0; i < mycarGetList.Count; ++i) {
			if (mycarGetList [i] == currentIndex) {
				SaveMySelectCar ();
				return CarList [currentIndex];
			}
		}
		return null;
	}

	public bool IsCarBox(){
		return currentIndex == 0;
	}

	public void MoveToTarget(GameObject car){
		for (int i = 0; i < CarList.Count; ++i) {
			if (car.GetComponent<MyCar> ().CarIndex == CarList [i].GetComponent<MyCar> ().CarIndex) {
				currentIndex = i;
				if (i > 0) {
					MonoBehaviourSingleton<GameManager>.instance.InvenGold.SetActive (false);
				}
				MonoBehaviourSingleton<GameManager>.instance.label_InvenCarName.gameObject.SetActive (true);
				MonoBehaviourSingleton<GameManager>.instance.label_InvenCarName.text = car.GetComponent<MyCar> ().CarName;
				StartCoroutine (MoveCameraToTarget(CarList[i]));
			}
		}
	}

	/// <summary>
	/// Halves the remaining distance about every 1/60 second until it is under 0.1, so a gap of 4
	/// takes six steps, then faces the car forward and plays its selection animation.
	/// </summary>
	private IEnumerator MoveCameraToTarget(GameObject target){
		while (true) {
			Vector3 pos = camera.transform.position;
			if (Mathf.Abs (target.transform.position.x - pos.x) < 0.1f) {
				break;
			}
			pos = Vector3.Lerp (pos, target.transform.position, 0.5f);
			Vector3 camPos = camera.transform.position;
			camPos.x = pos.x;
			camera.transform.position = camPos;
			yield return new WaitForSeconds (0.016666f);
		}
		target.transform.rotation =  Quaternion.Euler(Vector3.zero);
		target.GetComponent<MyCar> ().PlayAni ("Car_Selected_01");
	}
}

// The game's scene and prefabs, built as the Unity editor would hold them: every object, value,
// clip, collider and button that the scripts use, under a root that is built inactive and then
// activated, as a scene load does. Art is left out.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	/// <summary>
	/// The parent of every scene object; PlayerCar uses it to tell the car on the road from cars
	/// placed elsewhere.
	/// </summary>
	public static GameObject root;
	/// <summary>
	/// An inactive holder for prefabs, so they and their components stay out of the active scene.
	/// </summary>
	static GameObject prefabs;
	/// <summary>
	/// Objects by name. A later Make with the same name overwrites the entry: each enemy prefab
	/// makes a child named "car", so Get("car") gives Enemy_Truck's, the last one made, and the
	/// same holds for Coin, Coin_Get and each police car's parts.
	/// </summary>
	static readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();
	/// <summary>
	/// Button actions by object name; Buttons lists these keys, and Click looks them up.
	/// </summary>
	static readonly Dictionary<string, Action> clicks = new Dictionary<string, Action>();

	public static GameObject Get(string name)
	{
		// Throws KeyNotFoundException for a name that Make never registered.
		return objects[name];
	}

	public static IEnumerable<string> Buttons { get { return clicks.Keys; } }

	// A click works only while its button is active in the hierarchy.
	public static bool Click(string button)
	{
		// The key check comes first, so a name that is not a button returns false without reading
		// objects.
		if (!clicks.ContainsKey(button) || !objects[button].activeInHierarchy) return false;
		clicks[button]();
		return true;
	}

	// The player's car: the one on the road, not in the inventory or the random box.
	public static MyCar PlayerCar()
	{
		// Returns the first car whose parent is null or root. Prefab cars sit under Prefabs and
		// are skipped. Returns null if no car matches.
		foreach (MyCar car in UnityEngine.Object.FindObjectsOfType<MyCar>())
		{
			if (car.transform.parent == null || car.transform.parent == root.transform) return car;
		}
		return null;
	}

	public static void Load()
	{
		// Both maps are emptied so a second Load does not keep the previous scene's names and
		// actions.
		objects.Clear();
		clicks.Clear();
		root = new GameObject("Scene");
		// Every field and button below is set while root is inactive. Root is turned on only at
		// the end of Load, so the scripts start against a complete scene.
		root.SetActive(false);
		prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);

		// All the managers share this one object, so a script can reach the others through it.
		GameObject manager = Make("GameManager", root);
		GameManager game = manager.AddComponent<GameManager>();
		GameConfig config = manager.AddComponent<GameConfig>();
		GoldManager gold = manager.AddComponent<GoldManager>();
		SoundManager sound = manager.AddComponent<SoundManager>();
		manager.AddComponent<GooglePlayGame>();
		manager.AddComponent<GoogleAdmob>();
		manager.AddComponent<UnityAds>();
		manager.AddComponent<NativeComs>();

		config.input_x_min = -2f;
		config.input_x_max = 2f;
		config.start_z = 30f;
		// The five drop positions span the same -2 to 2 as the input range, one unit apart.
		config.drop_x = new float[] { -2f, -1f, 0f, 1f, 2f };
		config.critical_count = 3;
		config.critical_boundaryPER = 20;
		config.heart = 3;
		config.minGoldFree = 50;
		config.maxGoldFree = 151;
		config.minGoldAds = 100;
		config.maxGoldAds = 301;
		config.criticalTable = new float[] { 0.05f, 0.1f, 0.15f, 0.2f };

		sound.BG = new AudioClip[] { Clip("BGM_Road_01"), Clip("BGM_Road_02") };
		// One entry per sound type; the crash sound has two clips to choose from.
		sound.soundTable = new SoundManager.Sound[] {
			Sound(SoundManager.SoundType.SoundEffece_Logo, "SE_Logo"),
			Sound(SoundManager.SoundType.SoundEffece_CarCrash, "SE_Crash_01", "SE_Crash_02"),
			Sound(SoundManager.SoundType.SoundEffece_GetCoinPlay, "SE_Coin"),
			Sound(SoundManager.SoundType.SoundEffece_OpenBox, "SE_OpenBox"),
			Sound(SoundManager.SoundType.SoundEffece_GetCoinBox, "SE_CoinBox"),
			Sound(SoundManager.SoundType.SoundEffece_CarCrashCritical, "SE_Critical"),
		};

		// Camera rig, its camera with the hit clips, and the point the car drifts towards.
		GameObject rig = Make("MainCamera", root);
		CameraMove cameraMove = rig.AddComponent<CameraMove>();
		cameraMove.camera = Make("Camera", rig, 0f, 6f, -8f);
		// The camera sits 6 up and 8 back from the rig, pitched 25 degrees down about x.
		cameraMove.camera.transform.localRotation = Quaternion.Euler(new Vector3(25f, 0f, 0f));
		// With no clip pairs, Anim only adds an empty Animation, so scripts find the component.
		Anim(cameraMove.camera);
		game.mainCamera = cameraMove;
		game.carDriftTarget = Make("CarDriftTarget", root, 0f, 0f, -5f).AddComponent<CarDriftTarget>();

		BGManager bg = Make("BGManager", root).AddComponent<BGManager>();
		// Each road prefab carries a BG_Road.
		bg.BG = new GameObject[] { Prefab("Road_A").AddComponent<BG_Road>().gameObject, Prefab("Road_B").AddComponent<BG_Road>().gameObject };
		bg.count = 6;

		EnemyCarManager enemies = Make("EnemyCarManager", root).AddComponent<EnemyCarManager>();
		// Gold per hit, with the critical value at twice the normal one: 5 and 10 for the sedan,
		// 10 and 20 for the truck.
		enemies.EnemyCarInfoList = new EnemyCarManager.EnemyCarInfo[] { EnemyCar("Enemy_Sedan", 5, 10), EnemyCar("Enemy_Truck", 10, 20) };

		// The inventory lies out of the road's way, its cars side by side along x.
		GameObject inventory = Make("MyCarManager", root, 0f, -100f, 0f);
		MyCarManager myCars = inventory.AddComponent<MyCarManager>();
		myCars.carController = Make("CarController", inventory);
		// The inventory camera sits 3 up and 6 back relative to the inventory, which lies at y
		// -100.
		myCars.camera = Make("InvenCamera", inventory, 0f, 3f, -6f);
		myCars.myCarResPath = "Cars";
		myCars.defaultMat = new Material { name = "Car_Default" };
		myCars.blackMat = new Material { name = "Car_Black", color = new Color(0f, 0f, 0f) };
		GameObject box = Prefab("RandomCarBox");
		// The box is a MyCar too, named "Random Box", with its Lid standing in the bumper's place
		// so the same fields serve it.
		MyCar boxCar = box.AddComponent<MyCar>();
		boxCar.CarName = "Random Box";
		boxCar.bumper = Make("Lid", box);
		Anim(boxCar.bumper);
		myCars.randomCarBox = box;
		// Registered under "Cars", the same path as myCarResPath, so LoadAll("Cars") returns these
		// three in this order, with CarType 1, 2 and 3.
		Resources.Register("Cars", MyCarPrefab("Police_Patrol", "Patrol", 1));
		Resources.Register("Cars", MyCarPrefab("Police_Interceptor", "Interceptor", 2));
		Resources.Register("Cars", MyCarPrefab("Police_Pursuit", "Pursuit", 3));

		GameObject banner = Make("BannerSystem", root);
		// The BannerSystem's close handler becomes the click action of its close button.
		Button(Make("btn_BannerClose", banner), banner.AddComponent<BannerSystem>().OnClickClose);
		game.bannerSystem = banner;

		GameObject randomBox = Make("RandomBox", root, 0f, -200f, 0f);
		// The open clip lasts 5 seconds.
		Anim(Make("RandomBoxPref", randomBox), "RNDBox_Open", 5f);
		// Reads back the object just made by name, to parent NewCar under it.
		Make("NewCar", Get("RandomBoxPref"));
		Set(game, "myCarRandomBox", randomBox);

		// The canvas with its panels, labels and buttons.
		GameObject canvas = game.canvas = Make("Canvas", root);
		game.UI_mainLoading = Make("UI_mainLoading", canvas);
		Label("label_Loading", game.UI_mainLoading, "Loading...");
		game.UI_mainLogo = Anim(Make("UI_mainLogo", canvas));
		// Each panel gets an in clip and an out clip, both 0.5 seconds long.
		game.UI_Main = Anim(Make("UI_Main", canvas), "Canvas_Main_In", 0.5f, "Canvas_Main_Out", 0.5f);
		game.UI_InGame = Anim(Make("UI_InGame", canvas), "Canvas_Play_In", 0.5f, "Canvas_Play_Out", 0.5f);
		game.UI_Result = Anim(Make("UI_Result", canvas), "Canvas_Result_In", 0.5f, "Canvas_Result_Out", 0.5f);
		game.UI_Inven = Anim(Make("UI_Inven", canvas), "Canvas_Inven_In", 0.5f, "Canvas_Inven_Out", 0.5f);

		Set(game, "label_MaxScore", Label("label_MaxScore", game.UI_Main));
		Set(game, "btn_start", Button(Make("btn_start", game.UI_Main), game.GameStart));
		Button(Make("btn_Inven", game.UI_Main), game.EnterToCarInven);
		Button(Make("btn_Leaderboard", game.UI_Main), game.ShowReaderBoard);
		Button(Make("btn_Achievement", game.UI_Main), game.ShowAchievementUI);

		Set(game, "label_Score", Label("label_Score", game.UI_InGame));
		Set(game, "label_ResultScore", Label("label_ResultScore", game.UI_InGame));
		Set(game, "label_Criticalevent", Label("label_Criticalevent", game.UI_InGame, "Critical!"));
		// Unlike the other labels, this field receives the label's GameObject, which Anim returns,
		// not the Text. The value must fit the field's type or SetValue throws ArgumentException.
		Set(game, "label_NewScore", Anim(Label("label_NewScore", game.UI_InGame, "New Record!").gameObject, "UI_Highscore_Appear", 1.5f));
		// The field name and the object name differ here: the field heart holds label_Heart, and
		// the fields below hold label_Time and label_Step.
		Set(game, "heart", Label("label_Heart", game.UI_InGame));
		Set(game, "time_label", Label("label_Time", game.UI_InGame));
		Set(game, "step_label", Label("label_Step", game.UI_InGame));

		Set(game, "btn_restart", Button(Make("btn_restart", game.UI_Result), game.GameReStart));
		game.btn_FreeGold = Button(Make("btn_FreeGold", game.UI_Result), gold.OpenFreeBox);
		gold.freeGold_Label_Enable = Label("label_FreeGold_Enable", game.btn_FreeGold, "Free Gold");
		gold.freeGold_Label_Disable = Label("label_FreeGold_Disable", game.btn_FreeGold);
		game.btn_AdsGold = Button(Make("btn_AdsGold", game.UI_Result), gold.OpenAdsBox);
		gold.AdsGold_Label_Enable = Label("label_AdsGold_Enable", game.btn_AdsGold, "Ads Gold");
		gold.AdsGold_Label_Disable = Label("label_AdsGold_Disable", game.btn_AdsGold);
		game.btn_BuyCar = Button(Make("btn_BuyCar", game.UI_Result), game.BuyCar);
		// These two labels are kept only by name in objects; no field holds them.
		Label("Able", game.btn_BuyCar);
		Label("Unable", game.btn_BuyCar);
		Button(Make("btn_ResultInven", game.UI_Result), game.EnterToCarInven);

		game.InvenGold = Make("InvenGold", game.UI_Inven);
		game.label_InvenGold = Label("label_InvenGold", game.InvenGold);
		game.label_InvenCarName = Label("label_InvenCarName", game.UI_Inven);
		Button(Make("btn_Select", game.UI_Inven), game.SelectCar);
		Button(Make("btn_Back", game.UI_Inven), game.ExitToMain);

		Set(gold, "gold_label", Label("label_Gold", canvas));
		game.label_GetGold = Label("label_GetGold", canvas);
		game.GetGoldParticle = Particle("GetGoldParticle", canvas, 1.5f);

		// adsGoldStepTime has four steps.
		gold.freeGoldResetTime = 1800;
		gold.adsGoldResetTime = 3600;
		gold.adsGoldStepTime = new int[] { 60, 300, 900, 1800 };
		gold.carRandomBoxGoldPrice = 500;

		root.SetActive(true);
	}

	static GameObject Make(string name, GameObject parent, float x = 0f, float y = 0f, float z = 0f)
	{
		GameObject obj = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are offsets from the parent.
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		objects[name] = obj;
		return obj;
	}

	static GameObject Prefab(string name)
	{
		return Make(name, prefabs);
	}

	// Sets a serialized private field, as the inspector does.
	static void Set(object component, string field, object value)
	{
		// Only instance fields that are not public and are declared on the component's own class
		// are found. A misspelt name makes GetField return null, and SetValue then throws
		// NullReferenceException.
		component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
	}

	static GameObject Button(GameObject button, Action click)
	{
		// A second button with the same name replaces the first one's action.
		clicks[button.name] = click;
		return button;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	// Clips are given as name, length pairs; only those whose length a script reads are needed.
	static GameObject Anim(GameObject obj, params object[] clips)
	{
		Animation animation = obj.AddComponent<Animation>();
		// Reads clips two at a time. An odd count throws IndexOutOfRangeException, and a length
		// written as an int such as 5 instead of 5f fails the unboxing cast. For example,
		// ("RNDBox_Open", 5f) gives one clip of length 5.
		for (int i = 0; i < clips.Length; i += 2)
		{
			// The clip is added under its own name, so it can be looked up by that name.
			animation.AddClip(new AnimationClip { name = (string)clips[i], length = (float)clips[i + 1] }, (string)clips[i]);
		}
		return obj;
	}

	static ParticleSystem Particle(string name, GameObject parent, float duration)
	{
		ParticleSystem particle = Make(name, parent).AddComponent<ParticleSystem>();
		particle.duration = duration;
		return particle;
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}

	static SoundManager.Sound Sound(SoundManager.SoundType type, params string[] clips)
	{
		SoundManager.Sound sound = new SoundManager.Sound();
		sound.type = type;
		// One AudioClip is made for each name, in the order given.
		sound.list = Array.ConvertAll(clips, Clip);
		return sound;
	}

	static BoxCollider Box(GameObject obj, Vector3 size, bool isTrigger)
	{
		BoxCollider box = obj.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	// An oncoming car: a trigger box, the body that the hit clips move, and a coin that faces the camera.
	static EnemyCarManager.EnemyCarInfo EnemyCar(string name, int gold, int goldCritical)
	{
		GameObject car = Prefab(name);
		// A trigger box 2 wide, 2 high and 4 long around the whole car.
		Box(car, new Vector3(2f, 2f, 4f), true);
		EnemyCar enemy = car.AddComponent<EnemyCar>();
		enemy.car = Anim(Make("car", car));
		// The coin floats 2 above the car and carries CameraLookat.
		GameObject coin = Anim(Make("Coin", car, 0f, 2f, 0f));
		coin.AddComponent<CameraLookat>();
		Set(enemy, "Coin", coin);
		Set(enemy, "Coin_Get", Particle("Coin_Get", car, 0.5f));
		enemy.getGold = gold;
		enemy.getGoldCritical = goldCritical;
		EnemyCarManager.EnemyCarInfo info = new EnemyCarManager.EnemyCarInfo();
		// Only the prefab goes into the info; the gold values live on its EnemyCar.
		info.car = car;
		return info;
	}

	// A police car: the bumper in front, its core further forward, the effects and the body.
	static GameObject MyCarPrefab(string name, string carName, int carType)
	{
		GameObject car = Prefab(name);
		MyCar myCar = car.AddComponent<MyCar>();
		myCar.CarName = carName;
		myCar.CarType = carType;
		// The bumper's box is 1 deep and centred at z 2, so it spans z 1.5 to 2.5. The core's box
		// is 2.4 deep and centred at 3.2, spanning 2.0 to 4.4. The core's box therefore starts
		// inside the bumper's and is far narrower, 0.6 wide against 3.
		myCar.bumper = Make("Bumper", car, 0f, 0f, 2f);
		myCar.bumper.tag = "Bumper";
		// Material names carry the car name, for example "Patrol_Bumper" and "Patrol_Body".
		myCar.bumper.AddComponent<MeshRenderer>().material = new Material { name = carName + "_Bumper" };
		Anim(myCar.bumper);
		Box(myCar.bumper, new Vector3(3f, 2f, 1f), false);
		GameObject core = Make("BumperCore", car, 0f, 0f, 3.2f);
		core.tag = "BumperCore";
		Box(core, new Vector3(0.6f, 2f, 2.4f), false);
		myCar.part_dust = Particle("part_dust", car, 1f);
		myCar.part_stream = Particle("part_stream", car, 1f);
		myCar.part_left = Particle("part_left", car, 0.5f);
		myCar.part_right = Particle("part_right", car, 0.5f);
		myCar.part_critical = Particle("part_critical", car, 0.5f);
		myCar.part_gameend = Particle("part_gameend", car, 2f);
		MeshRenderer body = Make("Body", car).AddComponent<MeshRenderer>();
		body.material = new Material { name = carName + "_Body" };
		myCar.renderer = body;
		return car;
	}
}

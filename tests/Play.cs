// Shared by the tests: a new start of the game on the player's scene, and the steps a person takes.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	// What the game and the stand-ins printed since the start.
	public static StringWriter log;

	// A new start; keepPrefs keeps what the last start saved.
	public static void Start(bool keepPrefs = false)
	{
		log = new StringWriter();
		Console.SetOut(log);
		Frames.Reset();
		if (!keepPrefs) PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
		Scene.Load();
	}

	// Boots and closes the start banner: the main screen with the car.
	public static void ToMain(bool keepPrefs = false)
	{
		Start(keepPrefs);
		Frames.Run(3.5f);
		Scene.Click("btn_BannerClose");
		Frames.Run(6f);
	}

	// From the main screen into a run, once the car is on the road.
	public static void ToRun(bool keepPrefs = false)
	{
		ToMain(keepPrefs);
		Scene.Click("btn_start");
		Frames.Run(3f);
	}

	// Lets every car pass until the result screen offers the restart.
	public static void ToResult(bool keepPrefs = false)
	{
		ToRun(keepPrefs);
		MissAll();
	}

	// Moves the car off the road and runs until the result screen offers the restart.
	public static void MissAll()
	{
		Scene.PlayerCar().transform.position = new Vector3(10f, 0f, 0f);
		Until(() => Shown("btn_restart"), 30f);
	}

	// Runs frames until the condition holds, at most the given seconds; each frame may first steer.
	public static bool Until(Func<bool> done, float seconds, Action steer = null)
	{
		for (int frame = (int)(seconds * 60f); frame > 0 && !done(); frame--)
		{
			if (steer != null) steer();
			Frames.Step();
		}
		return done();
	}

	// Puts the car where the nearest oncoming car will cross, moved sideways by offset: 0 meets it
	// with the bumper's core, 0.5 with the bumper alone.
	public static void Aim(float offset)
	{
		EnemyCar next = null;
		foreach (EnemyCar enemy in UnityEngine.Object.FindObjectsOfType<EnemyCar>())
		{
			float z = enemy.transform.position.z;
			if (z > 0f && !Field<bool>(enemy, "hitted") && (next == null || z < next.transform.position.z)) next = enemy;
		}
		if (next == null) return;
		Transform car = Scene.PlayerCar().transform;
		float crossX = next.transform.position.x + Field<float>(next, "xSpeed") * next.transform.position.z / Field<float>(next, "ySpeed");
		car.position = new Vector3(crossX + offset, 0f, 0f);
	}

	public static string Text(string label)
	{
		return Scene.Get(label).GetComponent<Text>().text;
	}

	public static bool Shown(string name)
	{
		return Scene.Get(name).activeInHierarchy;
	}

	public static T Field<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
	}

	public static void SetField(object target, string name, object value)
	{
		target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}
}

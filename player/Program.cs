// The start: loads the scene and runs its frames, taking one typed command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// These names are read back through Scene.Get in Show and printed in this order. Each must be
	/// a name that Scene.Load made, since Get throws KeyNotFoundException for any other and the
	/// catch in Main does not take that exception.
	/// </summary>
	static readonly string[] panels = { "UI_mainLoading", "BannerSystem", "UI_Main", "UI_mainLogo", "UI_InGame", "UI_Result", "UI_Inven", "RandomBox" };

	public static void Main()
	{
		Scene.Load();
		// One frame runs before the first command is read.
		Frames.Step();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			// The echo appears only when input comes from a file or pipe, so a transcript pairs
			// each command with its output.
			if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
			if (word[0] == "quit") break;
			// Bad input lands in the catch below. A missing word gives IndexOutOfRangeException, a
			// bad number or an unknown command gives FormatException, and an unknown key name
			// gives ArgumentException from Enum.Parse. The usage line then prints and the loop
			// goes on.
			try
			{
				Run(word);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("? " + line.Trim() + ": wait S, press X Y, move X Y, release, key NAME, click BUTTON, pause, resume, show, quit");
			}
		}
	}

	static float Number(string text)
	{
		// The invariant culture makes "2.5" parse the same under any system locale.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// Input commands take effect in one frame; mouse positions are screen pixels of 1080 x 1920.
	static void Run(string[] word)
	{
		switch (word[0])
		{
			case "wait":
				Frames.Run(Number(word[1]));
				break;
			case "press":
			case "move":
				// press and move do the same thing: the position is set and button 0 is held for
				// one frame.
				Input.mousePosition = new Vector3(Number(word[1]), Number(word[2]), 0f);
				Input.SetMouseButton(0, true);
				Frames.Step();
				break;
			case "release":
				// The pointer keeps its last position.
				Input.SetMouseButton(0, false);
				Frames.Step();
				break;
			case "key":
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
				Frames.Step();
				break;
			case "click":
				// A click runs its action at once and does not step a frame.
				if (!Scene.Click(word[1])) Console.WriteLine(word[1] + " is not an active button");
				break;
			case "pause":
				Frames.Pause(true);
				break;
			case "resume":
				Frames.Pause(false);
				break;
			case "show":
				Show();
				break;
			default:
				throw new FormatException();
		}
	}

	static void Show()
	{
		List<string> shown = new List<string>();
		foreach (string panel in panels)
		{
			if (Scene.Get(panel).activeInHierarchy) shown.Add(panel);
		}
		Console.WriteLine("panels: " + string.Join(", ", shown));
		foreach (Text label in Scene.Get("Canvas").GetComponentsInChildren<Text>())
		{
			// Newlines become spaces so each label prints on one line.
			Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " "));
		}
		shown.Clear();
		foreach (string button in Scene.Buttons)
		{
			if (Scene.Get(button).activeInHierarchy) shown.Add(button);
		}
		Console.WriteLine("buttons: " + string.Join(", ", shown));
		MyCar car = Scene.PlayerCar();
		if (car != null) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "car: {0} x={1:F2}", car.CarName, car.transform.position.x));
		foreach (EnemyCar enemy in UnityEngine.Object.FindObjectsOfType<EnemyCar>())
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "enemy: x={0:F2} z={1:F2}", enemy.transform.position.x, enemy.transform.position.z));
		}
	}
}

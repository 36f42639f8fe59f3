// Example: does the engine's and a calling script's part for the input manager and its inputs, the
// object pools and Singleton, and prints what they hand on and return.
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Read by game1's listener on every call. It starts false and is set just before the fourth
	/// mouse step, so game1's listener returns true only from then on.
	/// </summary>
	static bool consume;

	static InputManagerBase.TouchEventListener Listener(string name)
	{
		// Every listener prints its name and the info it gets. The returned bool is true only for
		// the listener named "game1" while consume is set, and always false for game2 and split.
		return info => { Print(name, info); return name == "game1" && consume; };
	}

	static void Print(string name, InputManagerBase.InputInfo info)
	{
		System.Console.WriteLine(name + " " + info.inputEvent + " " + info.param1 + " " + info.param2);
	}

	static void Mouse(float x, float y, bool held)
	{
		// Sets the pointer and button 0, then runs one frame with Frames.Step, so each call is one
		// frame of mouse state.
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.SetMouseButton(0, held);
		Frames.Step();
	}

	static Touch Finger(float x, float y, TouchPhase phase) { return new Touch(new Vector2(x, y), phase); }

	static void Touches(params Touch[] touches)
	{
		// Replaces the whole set of fingers, so an empty call leaves no finger down.
		Input.touches = touches;
		Frames.Step();
	}

	public static void Main()
	{
		System.Console.WriteLine("-- desktop: the mouse goes to game1, then game2; then game1 consumes, and SetEnable = false drops the release");
		InputManagerBase input = new GameObject("Input").AddComponent<InputManagerBase>();
		input.AddEventListener(Listener("game2"), InputManagerBase.InputOrder.game2);
		input.AddEventListener(Listener("game1"), InputManagerBase.InputOrder.game1);
		Frames.Step();
		Mouse(100, 200, true);
		Mouse(130, 260, true);
		Mouse(130, 260, false);
		consume = true;
		Mouse(300, 400, true);
		input.SetEnable = false;
		Mouse(300, 400, false);

		System.Console.WriteLine("-- handheld, divideMode 0: a finger in the lower half is player 1, in the upper half player 2");
		Frames.Reset();
		SystemInfo.deviceType = DeviceType.Handheld;
		new GameObject("Input").AddComponent<InputManagerBase>().AddEventListener(Listener("split"), InputManagerBase.InputOrder.game1);
		Frames.Step();
		Touches(Finger(500, 300, TouchPhase.Began), Finger(500, 1500, TouchPhase.Began));
		Touches(Finger(540, 340, TouchPhase.Moved), Finger(450, 1600, TouchPhase.Moved));
		Touches(Finger(540, 340, TouchPhase.Ended), Finger(450, 1600, TouchPhase.Ended));
		Touches();

		System.Console.WriteLine("-- InputTouch: one finger, then a second whose gap to the first grows");
		Frames.Reset();
		new GameObject("Touch").AddComponent<InputTouch>().Initialize(null, info => Print("touch", info));
		Touches(Finger(100, 500, TouchPhase.Began));
		Touches(Finger(130, 500, TouchPhase.Moved));
		// The second finger starts at x 300 and then moves to 350 while the first stays at 130, so
		// the gap between them grows from 170 to 220.
		Touches(Finger(130, 500, TouchPhase.Stationary), Finger(300, 500, TouchPhase.Began));
		Touches(Finger(130, 500, TouchPhase.Stationary), Finger(350, 500, TouchPhase.Moved));
		Touches();

		int made = 0;
		// The factory counts each object it creates in made, so the printed count tells how many
		// of the three pops needed a new object.
		ObjectPool<string> pool = new ObjectPool<string>(2, () => "object " + ++made);
		string first = pool.pop();
		// The operands are joined left to right, so first is the first pop and the two calls here
		// are the second and third.
		System.Console.WriteLine("-- ObjectPool of 2, popped three times: " + first + ", " + pool.pop() + ", " + pool.pop() + "; made " + made);
		pool.push(first);
		System.Console.WriteLine("after pushing " + first + ", pop gives " + pool.pop());

		ObjectPoolDictionary<string, string> cars = new ObjectPoolDictionary<string, string>();
		cars.Add("car", "Patrol");
		cars.Add("car", "Pursuit");
		cars.Add("box", null);
		// A null result from Find is printed as the word null through the ?? operator.
		System.Console.WriteLine("-- ObjectPoolDictionary: Find car " + cars.Find("car") + ", Find box " + (cars.Find("box") ?? "null") + ", Count " + cars.Count);
		cars.RefineNull();
		cars.Remove("car");
		System.Console.WriteLine("after RefineNull and Remove car: Count " + cars.Count + ", Contains box " + cars.Contains("box"));

		Singleton<StringBuilder>.instance.Append("first read");
		// The text appended on the first read shows here only if instance hands back the same
		// builder both times.
		System.Console.WriteLine("-- Singleton: the second read holds " + Singleton<StringBuilder>.instance);
	}
}

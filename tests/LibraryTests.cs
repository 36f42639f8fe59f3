// The input manager and its inputs, the object pools, Singleton and CSVReader, as callers use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	class Thing
	{
	}

	/// <summary>
	/// The device type is set before the component is added, so the manager sees it from its
	/// creation and its first stepped frame on; the tests use Desktop to get mouse input and
	/// Handheld to get touches.
	/// </summary>
	static InputManagerBase Manager(DeviceType device)
	{
		Frames.Reset();
		SystemInfo.deviceType = device;
		InputManagerBase input = new GameObject("Input").AddComponent<InputManagerBase>();
		Frames.Step();
		return input;
	}

	/// <summary>
	/// Each call is exactly one frame, so a delta the manager reports is the move since the
	/// previous Mouse call.
	/// </summary>
	static void Mouse(float x, float y, bool held)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		Input.SetMouseButton(0, held);
		Frames.Step();
	}

	/// <summary>
	/// Replaces the whole touch list for one frame, so a finger left out of a later call simply
	/// disappears from the input.
	/// </summary>
	static void Touches(params Touch[] touches)
	{
		Input.touches = touches;
		Frames.Step();
	}

	static Touch Finger(float x, float y, TouchPhase phase)
	{
		return new Touch(new Vector2(x, y), phase);
	}

	// "event x,y dx,dy" for vectors, a float to 3 places for zooms.
	static string Show(InputManagerBase.InputInfo info)
	{
		return info.inputEvent + Show(info.param1) + Show(info.param2);
	}

	/// <summary>
	/// Invariant formatting keeps a point as the decimal sign; any other value, null included, adds
	/// nothing, so an event without parameters prints as its name alone.
	/// </summary>
	static string Show(object value)
	{
		if (value is Vector2 v) return FormattableString.Invariant($" {v.x},{v.y}");
		if (value is float f) return FormattableString.Invariant($" {f:F3}");
		return "";
	}

	/// <summary>
	/// The listener's return value is the consume flag: true stops the event before listeners of
	/// later orders, as the next test shows.
	/// </summary>
	static InputManagerBase.TouchEventListener Record(List<string> log, string name = null, bool consume = false)
	{
		return info =>
		{
			log.Add(name ?? Show(info));
			return consume;
		};
	}

	/// <summary>
	/// game2 is registered first, yet game1 is called first, so the call order comes from
	/// InputOrder and not from when a listener was added.
	/// </summary>
	[Fact]
	public void MouseDragReachesGame1ThenGame2UntilGame1Consumes()
	{
		InputManagerBase input = Manager(DeviceType.Desktop);
		List<string> log = new List<string>();
		bool consume = false;
		input.AddEventListener(info => { log.Add("game2 " + info.inputEvent); return false; }, InputManagerBase.InputOrder.game2);
		input.AddEventListener(info => { log.Add("game1 " + info.inputEvent); return consume; }, InputManagerBase.InputOrder.game1);

		Mouse(100, 200, true);
		Mouse(130, 260, true);
		Mouse(130, 260, false);
		Assert.Equal(new[] { "game1 eTouch1Down", "game2 eTouch1Down", "game1 eTouch1Move", "game2 eTouch1Move", "game1 eTouch1Up", "game2 eTouch1Up" }, log);

		log.Clear();
		consume = true;
		Mouse(100, 200, true);
		Assert.Equal(new[] { "game1 eTouch1Down" }, log);
	}

	[Fact]
	public void Listeners_TakenOrderIgnored_DisabledDrops_RemovedGetNothing()
	{
		Frames.Reset();
		InputManagerBase input = new GameObject("Input").AddComponent<InputManagerBase>();
		List<string> log = new List<string>();
		InputManagerBase.TouchEventListener first = Record(log, "first");
		input.AddEventListener(first, InputManagerBase.InputOrder.game1);
		input.AddEventListener(Record(log, "second"), InputManagerBase.InputOrder.game2);
		// game1 is already taken, so this listener is ignored and "late" never appears in the log.
		input.AddEventListener(Record(log, "late"), InputManagerBase.InputOrder.game1);
		input.OnInput(new InputManagerBase.InputInfo());
		Assert.Equal(new[] { "first", "second" }, log);

		log.Clear();
		// While disabled, events are dropped rather than held: after enabling again, only the new
		// event is logged.
		input.SetEnable = false;
		input.OnInput(new InputManagerBase.InputInfo());
		Assert.Empty(log);
		input.SetEnable = true;
		input.OnInput(new InputManagerBase.InputInfo());
		Assert.Equal(new[] { "first", "second" }, log);

		log.Clear();
		input.RemoveEventListener(first);
		input.OnInput(new InputManagerBase.InputInfo());
		Assert.Equal(new[] { "second" }, log);
		// Removing by order takes out "second"; nothing is added to the log afterwards.
		input.RemoveEventListener(InputManagerBase.InputOrder.game2);
		input.OnInput(new InputManagerBase.InputInfo());
		Assert.Equal(new[] { "second" }, log);
	}

	/// <summary>
	/// Traced: a release at 50,50 gives nothing; pressing at 100,200 gives Down with delta 50,150;
	/// moving to 130,260 gives delta 30,60; holding still gives no Move; releasing at 140,270 gives
	/// Up with delta 10,10; moving while released gives nothing.
	/// </summary>
	[Fact]
	public void Mouse_DownHasNoMove_MoveOnlyWhenMovedWhileHeld_DeltaFromLastFrame()
	{
		InputManagerBase input = Manager(DeviceType.Desktop);
		List<string> log = new List<string>();
		input.AddEventListener(Record(log), InputManagerBase.InputOrder.game1);

		Mouse(50, 50, false);
		Mouse(100, 200, true);
		Mouse(130, 260, true);
		Mouse(130, 260, true);
		Mouse(140, 270, false);
		Mouse(200, 300, false);
		Assert.Equal(new[] { "eTouch1Down 100,200 50,150", "eTouch1Move 130,260 30,60", "eTouch1Up 140,270 10,10" }, log);
	}

	[Fact]
	public void SplitTouch_BelowHalfHeightIsPlayer1_AtOrAboveIsPlayer2()
	{
		InputManagerBase input = Manager(DeviceType.Handheld);
		List<string> log = new List<string>();
		input.AddEventListener(Record(log), InputManagerBase.InputOrder.game1);

		// The third finger also lies in the lower half and produces no event of its own; y 959
		// goes to player 1 and y 960 to player 2.
		Touches(Finger(500, 959, TouchPhase.Began), Finger(500, 960, TouchPhase.Began), Finger(100, 100, TouchPhase.Began));
		// Deltas run from each player's Down: 400-500, 900-959 gives -100,-59 and 600-500,
		// 1500-960 gives 100,540.
		Touches(Finger(400, 900, TouchPhase.Moved), Finger(600, 1500, TouchPhase.Moved));
		Touches(Finger(400, 900, TouchPhase.Ended), Finger(600, 1500, TouchPhase.Ended));
		Assert.Equal(new[]
		{
			"eTouch1Down 500,959", "eTouch2Down 500,960",
			"eTouch1Move 400,900 -100,-59", "eTouch2Move 600,1500 100,540",
			"eTouch1Up 400,900", "eTouch2Up 600,1500",
		}, log);
	}

	static List<string> TouchLog()
	{
		Frames.Reset();
		List<string> log = new List<string>();
		// The InputTouch is driven on its own, with no manager, and its callback is given null as
		// the first argument.
		new GameObject("Touch").AddComponent<InputTouch>().Initialize(null, info => log.Add(Show(info)));
		return log;
	}

	[Fact]
	public void Touch_OneFingerGivesTouch1DownMoveUp_DeltaFromLastEvent()
	{
		List<string> log = TouchLog();
		Touches(Finger(100, 100, TouchPhase.Began));
		Touches(Finger(130, 140, TouchPhase.Moved));
		Touches(Finger(150, 140, TouchPhase.Moved));
		Touches(Finger(150, 140, TouchPhase.Ended));
		// Each delta is taken from the previous event: 130-100, 140-100 gives 30,40, then 150-130,
		// 140-140 gives 20,0.
		Assert.Equal(new[] { "eTouch1Down 100,100", "eTouch1Move 130,140 30,40", "eTouch1Move 150,140 20,0", "eTouch1Up 150,140" }, log);
	}

	[Fact]
	public void Touch_TwoFingerGapGrowingZoomsIn_PinchZoomsOut()
	{
		List<string> log = TouchLog();
		Touches(Finger(100, 500, TouchPhase.Began));
		Touches(Finger(100, 500, TouchPhase.Stationary), Finger(300, 500, TouchPhase.Began));
		Touches(Finger(100, 500, TouchPhase.Stationary), Finger(350, 500, TouchPhase.Moved));
		Touches(Finger(150, 500, TouchPhase.Moved), Finger(350, 500, TouchPhase.Stationary));
		// The gap grows from 200 to 250 and then shrinks back to 200; each 50-pixel change reports
		// a zoom of 0.050, with the sign showing its direction, and no Move events are sent while
		// two fingers are down.
		Assert.Equal(new[] { "eTouch1Down 100,500", "eTouch2Down 300,500", "eTouchZoom 0.050", "eTouchZoom -0.050" }, log);
	}

	[Fact]
	public void ObjectPool_PrefillsCount_EmptyPopAllocatesBatch_PushedIsReused()
	{
		int made = 0;
		// Building the pool calls the factory three times to fill it.
		ObjectPool<object> pool = new ObjectPool<object>(3, () => { made++; return new object(); });
		Assert.Equal(3, made);
		object first = pool.pop();
		pool.pop();
		pool.pop();
		Assert.Equal(3, made);
		// Popping from the empty pool makes a new batch of three, which brings the count to 6.
		pool.pop();
		Assert.Equal(6, made);
		pool.push(first);
		// The pushed object is handed back on the next pop, and no new one is made.
		Assert.Same(first, pool.pop());
		Assert.Equal(6, made);
	}

	[Fact]
	public void ObjectPoolDictionary_AddOverwrites_FindGivesNull_RefineNullDropsOnlyNullKeys()
	{
		ObjectPoolDictionary<int, string> pool = new ObjectPoolDictionary<int, string>();
		pool.Add(1, "a");
		// Adding the same key again replaces the value rather than throwing, and Find gives null
		// for a missing key as well as for a stored null.
		pool.Add(1, "b");
		pool.Add(2, null);
		Assert.Equal("b", pool.Find(1));
		Assert.Null(pool.Find(2));
		Assert.Null(pool.Find(3));

		// RefineNull removes each entry whose value is null, so only key 1 remains.
		pool.RefineNull();
		Assert.True(pool.Contains(1));
		Assert.False(pool.Contains(2));
		Assert.Equal(1, pool.Count);
	}

	[Fact]
	public void Singleton_InstanceIsTheSameOnEveryRead()
	{
		Thing instance = Singleton<Thing>.instance;
		Assert.NotNull(instance);
		Assert.Same(instance, Singleton<Thing>.instance);
	}

	[Fact]
	public void CsvReader_HandsOneDictionaryPerRowFromHeaderToValues()
	{
		Frames.Reset();
		List<Dictionary<string, object>> rows = null;
		// The rows are checked right after ReadNew returns with no frame stepped, so the callback
		// has already run by then.
		Immortal<CSVReader>.instance.ReadNew("Data/GameTable", read => rows = read);

		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "GameTable.csv"))
			.Where(line => line.Trim() != "").ToArray();
		string[] header = lines[0].Split(',');
		// At least two data rows are needed, so the first and last rows checked below are
		// different rows.
		Assert.True(lines.Length > 2);
		Assert.Equal(lines.Length - 1, rows.Count);
		foreach (int row in new[] { 0, rows.Count - 1 })
		{
			string[] cells = lines[row + 1].Split(',');
			Assert.Equal(header.Length, rows[row].Count);
			for (int column = 0; column < header.Length; column++)
			{
				// Cells are compared as the raw strings from a plain comma split, so the test
				// file's values must contain no quoted commas.
				Assert.Equal(cells[column], rows[row][header[column]]);
			}
		}
	}
}

// Stand-in for the Unity engine's frame loop: steps the scene one frame of 1/60 s at a time,
// sending Start, Update, LateUpdate, OnTriggerEnter and OnApplicationPause and resuming coroutines.
// The player and the tests drive it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Frames
	{
		public const float FrameTime = 1f / 60f;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static long gameFrames;
		static long realFrames;
		static bool paused;

		// Game time, which stands still while the application is paused.
		internal static double time { get { return gameFrames / 60.0; } }

		internal static double realTime { get { return realFrames / 60.0; } }

		public static void Run(float seconds)
		{
			for (long i = (long)Math.Round(seconds * 60.0); i > 0; i--) Step();
		}

		// While paused only the real-time clock goes on, as for an application in the background.
		public static void Step()
		{
			realFrames++;
			if (paused) return;
			gameFrames++;

			MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();

			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (!behaviour.started && behaviour.Running)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.Running) behaviour.Send("Update");
			}
			foreach (Coroutine coroutine in coroutines.ToArray())
			{
				if (coroutine.done) continue;
				if (!coroutine.owner.Running) coroutine.done = true;
				else if (time >= coroutine.resumeAt) coroutine.Advance();
			}
			coroutines.RemoveAll(coroutine => coroutine.done);
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.Running) behaviour.Send("LateUpdate");
			}
			CheckTriggers(Object.FindObjectsOfType<Collider>());
			foreach (GameObject gone in destroyQueue.ToArray())
			{
				gone.transform.Move(null);
				roots.Remove(gone);
				gone.MarkDestroyed();
			}
			destroyQueue.Clear();
			Input.EndFrame();
		}

		// OnTriggerEnter goes to both objects when two boxes, one of them a trigger, begin to overlap.
		static void CheckTriggers(Collider[] colliders)
		{
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (!a.Overlaps(b)) continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (touching.Contains(pair) || touching.Contains(Tuple.Create(b, a))) continue;
					if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
					{
						a.gameObject.Message("OnTriggerEnter", b);
						b.gameObject.Message("OnTriggerEnter", a);
					}
				}
			}
			touching = now;
		}

		public static void Pause(bool pause)
		{
			paused = false;
			foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (behaviour.Running) behaviour.Send("OnApplicationPause", pause);
			}
			paused = pause;
		}

		// Drops the whole scene and the engine's state, as a new start of the application does.
		public static void Reset()
		{
			foreach (GameObject root in roots.ToArray()) root.MarkDestroyed();
			roots.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			touching.Clear();
			gameFrames = 0;
			realFrames = 0;
			paused = false;
			Input.Clear();
			Resources.Clear();
			PlayerPrefs.Unload();
		}
	}
}

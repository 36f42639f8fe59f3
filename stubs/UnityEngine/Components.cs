// Stand-in for Unity's built-in components (Animation, ParticleSystem, AudioSource, Renderer,
// MeshRenderer, Collider, BoxCollider, UI.Text). Nothing is drawn; the speaker prints the clip's
// name, and box colliders give the trigger checks of the frame loop.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;

		public void AddClip(AnimationClip clip, string newName)
		{
			clips[newName] = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationClip clip;
			return clips.TryGetValue(name, out clip) ? clip : null;
		}

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}

		public void Stop()
		{
			playing = null;
		}

		public bool IsPlaying(string name)
		{
			return playing == name;
		}
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public float startSpeed;
		MinMaxCurve emissionRate;

		public EmissionModule emission { get { return new EmissionModule(this); } }

		public struct EmissionModule
		{
			readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public MinMaxCurve rate
			{
				set { system.emissionRate = value; }
			}
		}

		public struct MinMaxCurve
		{
			public float constantMax;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;

		public void Play()
		{
			Debug.Log("[speaker] " + clip.name + (loop ? " (loop)" : ""));
		}

		public void PlayOneShot(AudioClip clip)
		{
			Debug.Log("[speaker] " + clip.name);
		}
	}

	public class Renderer : Component
	{
		public Material material;
		public string sortingLayerName = "Default";
		public int sortingOrder;

		public Material sharedMaterial { get { return material; } }
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool isTrigger;

		internal virtual bool Overlaps(Collider other) { return false; }
	}

	// The box is centred and scaled with its object; rotation is left out.
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool Overlaps(Collider other)
		{
			BoxCollider box = other as BoxCollider;
			if (box == null) return false;
			Vector3 a = transform.TransformPoint(center);
			Vector3 b = box.transform.TransformPoint(box.center);
			Vector3 reach = (Vector3.Scale(Abs(size), Abs(transform.lossyScale)) + Vector3.Scale(Abs(box.size), Abs(box.transform.lossyScale))) / 2f;
			return Math.Abs(a.x - b.x) < reach.x && Math.Abs(a.y - b.y) < reach.y && Math.Abs(a.z - b.z) < reach.z;
		}

		static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}
}

/*
 * Adds two AudioSources at Start, one for looping background music and one for overlapping
 * one-shot effects, each playing a random clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviourSingleton<SoundManager> {

	public enum SoundType
	{
		SoundEffece_Logo,
		SoundEffece_CarCrash,
		SoundEffece_GetCoinPlay,
		SoundEffece_OpenBox,
		SoundEffece_GetCoinBox,
		SoundEffece_CarCrashCritical,
	}

	[System.Serializable]
	public class Sound{
		public SoundType type;
		public AudioClip [] list;
	}

	public AudioClip [] BG;

	public Sound [] soundTable;

	private AudioSource BGAudio;
	private AudioSource EffectAudio;

	void Start () {
		BGAudio = this.gameObject.AddComponent<AudioSource> ();
		EffectAudio = this.gameObject.AddComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayBGSound(){
		BGAudio.clip =BG[Random.Range(0, BG.Length)];
		BGAudio.loop = true;
		BGAudio.Play ();
	}

	public void PlaySound(SoundType type){
		// Every table entry with a matching type plays, so duplicate entries stack.
		for (int i = 0; i < soundTable.Length; ++i) {
			if (soundTable [i].type == type) {
				EffectAudio.PlayOneShot (soundTable [i].list[Random.Range(0, soundTable [i].list.Length)]);
			}
		}
	}
}

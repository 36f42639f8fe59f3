/*
 * Gets the current Android activity at Start and asks it to open a native quit dialog; ExitGame
 * depends on Start having run.
 */
using UnityEngine;

public class NativeComs : MonoBehaviourSingleton<NativeComs> {

	private AndroidJavaClass myCls;
	private AndroidJavaObject myObj;

	// Use this for initialization
	void Start () {
		myCls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		myObj = myCls.GetStatic<AndroidJavaObject> ("currentActivity");
	}

	public void ExitGame(){
		myObj.Call ("OpenExitPopup", "Quit Game", "Do you want to quit the game ?");
	}

	public void receiveMsg(string param) {
	}
}

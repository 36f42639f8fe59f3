using UnityEngine;
using System;

/// <summary>
/// The start banner: it stays until its close button is pressed, which hands on to the callback.
/// </summary>
public class BannerSystem : MonoBehaviour {

	Action closeResult;

	public void Show(Action result){
		closeResult = result;
	}

	public void OnClickClose(){
		if (closeResult != null)
			closeResult ();
	}
}

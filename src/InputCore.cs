using UnityEngine;

public class InputCore : MonoBehaviour {

	public delegate void OnInputDeligate(InputManagerBase.InputInfo info);

	protected InputManagerBase inputManager;
	protected OnInputDeligate OnInput;


	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public virtual void Initialize(InputManagerBase inputManagerBase, OnInputDeligate onInputDeligate){
		inputManager = inputManagerBase;
		OnInput = onInputDeligate;
	}
}

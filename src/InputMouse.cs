/*
 * Polls the mouse each frame and reports it as InputInfo: the left button as touch 1, the right
 * button as touch 2, and the scroll wheel as zoom. A move event fires for each held button when
 * the cursor has moved since the last frame. Button events put the cursor position in param1.
 * Except for right-button down and up, they put the delta in param2.
 */
using UnityEngine;

public class InputMouse : InputCore {
	Vector2 mousePosition;
	bool[] buttonDown = new bool[2];

	void Start()
	{
		buttonDown[0] = buttonDown[1] = false;
	}

	public void Update()
	{
		Vector2 deapos = Input.mousePosition;
		
		// マウス左クリック
		if (Input.GetMouseButtonDown(0)) {
			buttonDown[0] = true;
			
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
			info.param1 = deapos;
			// Delta from the position recorded at the end of the previous Update, which is the
			// movement since the last frame.
			info.param2 = deapos-mousePosition;
			
			OnInput(info);
			mousePosition = deapos;
		}
		if (Input.GetMouseButtonUp(0)) {
			buttonDown[0] = false;
			
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
			info.param1 = deapos;
			info.param2 = deapos-mousePosition;
			
			OnInput(info);
			mousePosition = deapos;
		}
		
		// 右クリック
		if (Input.GetMouseButtonDown(1)) {
			buttonDown[1] = true;
			
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
			info.param1 = deapos;
			info.param2 = null;
			
			OnInput(info);
			mousePosition = deapos;
		}
		if (Input.GetMouseButtonUp(1)) {
			buttonDown[1] = false;
			
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch2Up;
			info.param1 = deapos;
			info.param2 = null;
			
			OnInput(info);
			mousePosition = deapos;
		}

		// The down and up branches already set mousePosition to deapos, so a frame with a press or
		// release sends no move event.
		if(mousePosition != deapos)
		{
			if(buttonDown[0])
			{
				InputManagerBase.InputInfo info;
				info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
				info.param1 = deapos;
				info.param2 = deapos-mousePosition;
				
				OnInput(info);
			}
			if(buttonDown[1])
			{
				InputManagerBase.InputInfo info;
				info.inputEvent = InputManagerBase.InputEvent.eTouch2Move;
				info.param1 = deapos;
				info.param2 = deapos-mousePosition;
				
				OnInput(info);
			}
		}
		mousePosition = deapos;

		// Example: an axis reading of 0.5 gives a zoom param1 of 0.1; a reading of 0 sends
		// nothing.
		float wheel = Input.GetAxis("Mouse ScrollWheel") * 0.2f;
		if(wheel != 0.0f)
		{
			// マウスホイールが動いたときの処理
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouchZoom;
			info.param1 = wheel;
			info.param2 = null;
			
			OnInput(info);
		}
	}
}

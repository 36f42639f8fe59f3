/*
 * Polls touches each frame. With one finger it reports down, move and up for touch 0. With two
 * fingers it reports a second-finger down and a pinch zoom. Any other touch count sends nothing.
 * position keeps the last two finger positions, and index names the slot holding touch 0. Every
 * write stores touch 0 at position[index] and touch 1 in the other slot.
 */
using UnityEngine;

/**
* タッチ制御
*/
public class InputTouch : InputCore {
	int index;
	bool test;
	Vector2[] position = new Vector2[2];

	void Start()
	{
		index = 0;
	}

	void Update()
	{
		switch( Input.touchCount )
		{
			case 1:		// 1本指
				ProcessTouch1();
				break;
			case 2:		// 2本指
				ProcessTouch2();
				break;
		}
	}

	void ProcessTouch1()
	{
		// 最初の指一本の処理
		switch( Input.GetTouch(0).phase )
		{
		case TouchPhase.Began:		// 指が画面に触れた時
		{
			Vector2 tmpPos = Input.GetTouch(0).position;
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
			info.param1 = tmpPos;
			info.param2 = null;
			OnInput(info);
			position[index] = tmpPos;
			break;
		}
		case TouchPhase.Moved:		// 指が画面上を移動している時
		{
			Vector2 tmpPos = Input.GetTouch(0).position;
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
			info.param1 = tmpPos;
			info.param2 = tmpPos - position[index];

			OnInput(info);

			position[index] = tmpPos;
			break;
		}
		case TouchPhase.Ended:		// 指が画面から離れた時
		{
			Vector2 tmpPos = Input.GetTouch(0).position;
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
			info.param1 = tmpPos;
			info.param2 = null;
			OnInput(info);
			position[index] = tmpPos;
			break;
		}
		default:
			break;
		}
	}

	void ProcessTouch2()
	{
		// ２本指の処理
		switch( Input.GetTouch(0).phase )
		{
		case TouchPhase.Began:		// 指が画面に触れた時、センサーが反応した時など
			// A new touch 0 during a two-finger frame only re-records both positions and sends no
			// event, so the pinch baseline starts fresh.
			index = 1 - index;
			position[index] = Input.GetTouch(0).position;
			position[1-index] = Input.GetTouch(1).position;
			return;

		case TouchPhase.Ended:		// 指が画面から離れた時
			// When touch 0 lifts, touch 1 remains. Flipping index makes position[index] the slot
			// holding touch 1's last position, which ProcessTouch1 uses for the delta if that
			// finger is reported as touch 0 next frame.
			index = 1 - index;
			return;
		default:
			break;
		}
		switch( Input.GetTouch(1).phase )
		{
		case TouchPhase.Began:		// 指が画面に触れた時、センサーが反応した時など
		{
			position[index] = Input.GetTouch(0).position;
			position[1-index] = Input.GetTouch(1).position;
			
			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
			info.param1 = Input.GetTouch(1).position;
			info.param2 = null;
			
			OnInput(info);
						
			break;
		}
		case TouchPhase.Moved:		// 指が画面上を移動している時
		// Stationary also sends a zoom event, with param1 equal to 0 when the distance is
		// unchanged.
		case TouchPhase.Stationary:	// 指が画面に触れているが動かしていない時
		{
			// ピンチ
			Vector2 p0 = Input.GetTouch(0).position;
			Vector2 p1 = Input.GetTouch(1).position;
			float lengthB = Vector2.Distance (position[0], position[1]);
			float lengthA = Vector2.Distance (p0, p1);

			InputManagerBase.InputInfo info;
			info.inputEvent = InputManagerBase.InputEvent.eTouchZoom;
			// Distance ignores slot order, so an index flip does not change lengthB. Example:
			// fingers 200 apart last frame and 300 apart now give param1 = 100 * 0.001 = 0.1;
			// pinching inward gives a negative value.
			info.param1 = (lengthA - lengthB) * 0.001f;
			info.param2 = null;
				
			OnInput(info);
			
			position[index] = p0;
			position[1-index] = p1;

			break;
		}
		default:
			break;
		}
	}
	
	void OnGUI() {
	}
}

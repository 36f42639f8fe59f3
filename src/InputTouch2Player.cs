/*
 * Splits the screen in half at bound and reports each touch's down, move and up events. Touches on
 * the lower or left half become touch 1 events, and touches on the upper or right half become
 * touch 2 events. divideMode 0 splits by y; any other value splits by x. The side is chosen from
 * the touch's position at that moment, so a finger crossing the line switches sides mid-drag. Only
 * touch indices 0 and 1 are read, each with its own slot in position for the move delta.
 * Stationary and Canceled phases send nothing.
 */
using UnityEngine;

/**
* タッチ制御
*/
public class InputTouch2Player : InputCore {
	public int divideMode = 0;	// 0…タテ　1…ヨコ
	/// <summary>
	/// Set once in Start from the screen size, so later resizes do not move it; a touch exactly at
	/// bound counts as touch 2.
	/// </summary>
	float bound;
	Vector2[] position = new Vector2[2];

	void Start()
	{
		// InputManagerBase sets divideMode right after AddComponent, before this Start runs, so
		// bound follows that mode. Example: a screen height of 1920 gives bound 960, so a touch at
		// y 500 becomes a touch 1 event.
		if(divideMode == 0)
		{
			bound = Screen.height*0.5f;
		}
		else
		{
			bound = Screen.width*0.5f;
		}
	}

	void Update()
	{
		// 座標は数値が大きい方が上になる
		ProcessTouch();
	}


	void ProcessTouch()
	{
		int num = Input.touchCount;
		
		// position is indexed by the touch index i, so only the first two fingers count.
		for (int i = 0; i < num && i < position.Length; i++) 
		{
			switch( Input.GetTouch(i).phase )
			{
			case TouchPhase.Began:		// 指が画面に触れた時
			{
				Vector2 tmpPos = Input.GetTouch(i).position;

				InputManagerBase.InputInfo info;
				if(divideMode == 0)
				{
					if(tmpPos.y < bound)
						info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
					else
						info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
				}
				else
				{
					if(tmpPos.x < bound)
						info.inputEvent = InputManagerBase.InputEvent.eTouch1Down;
					else
						info.inputEvent = InputManagerBase.InputEvent.eTouch2Down;
				}

				info.param1 = tmpPos;
				info.param2 = null;

				OnInput(info);

				position[i] = tmpPos;

				break;
			}
			case TouchPhase.Moved:		// 指が画面上を移動している時
			{
				Vector2 tmpPos = Input.GetTouch(i).position;

				InputManagerBase.InputInfo info;
				if(divideMode == 0)
				{
					if(tmpPos.y < bound)
						info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
					else
						info.inputEvent = InputManagerBase.InputEvent.eTouch2Move;
				}
				else
				{
					if(tmpPos.x < bound)
						info.inputEvent = InputManagerBase.InputEvent.eTouch1Move;
					else
						info.inputEvent = InputManagerBase.InputEvent.eTouch2Move;
				}

				info.param1 = tmpPos;
				info.param2 = tmpPos - position[i];
				
				OnInput(info);
				
				position[i] = tmpPos;
				break;
			}
			case TouchPhase.Ended:		// 指が画面から離れた時

			{
				Vector2 tmpPos = Input.GetTouch(i).position;

				InputManagerBase.InputInfo info;
				if(divideMode == 0)
				{
					if(tmpPos.y < bound)
						info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
					else
						info.inputEvent = InputManagerBase.InputEvent.eTouch2Up;
				}
				else
				{
					if(tmpPos.x < bound)
						info.inputEvent = InputManagerBase.InputEvent.eTouch1Up;
					else
						info.inputEvent = InputManagerBase.InputEvent.eTouch2Up;
				}


				info.param1 = tmpPos;
				info.param2 = null;
				OnInput(info);
				position[i] = tmpPos;
				break;
			}
			default:
				break;
			}
		}
	}
}

/*
 * Picks an input source in Start: InputMouse on desktop, InputTouch2Player otherwise. While
 * enabled, it forwards each InputInfo that source reports to the registered listeners. Listeners
 * sit in a SortedDictionary keyed by InputOrder, one per order, so they run in enum order (game1
 * before game2). The first listener to return true ends the broadcast. The dictionary is created
 * in Awake, so listeners can only be added after Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManagerBase : MonoBehaviour
{
	private InputCore inputCore;

	public enum InputOrder
	{
		game1,
		game2,
	}

	/// <summary>
	/// Copied into InputTouch2Player in Start on non-desktop devices, so it must be set before
	/// Start runs; the desktop path ignores it.
	/// </summary>
	public int divideMode;
		
	// 入力通知先のリスト
	public delegate bool TouchEventListener(InputInfo info);
	private SortedDictionary<InputOrder, TouchEventListener> touchEventListenerDictionary;

	private bool enable = true;

	/// <summary>
	/// Write-only; while it is false, OnInput drops every event.
	/// </summary>
	public bool SetEnable
	{
		set{ enable = value;}
	}
	
	public enum InputEvent
	{
		eTouch1Down,	// @brief タッチしたらするイベント.
		eTouch1Up,		// @brief タッチ終了したらするイベント.
		eTouch1Move,	// @brief タッチ移動したらするイベント.
		eTouch2Down,	// @brief 2番目のタッチをしたらするイベント.
		eTouch2Up,		// @brief 2番目のタッチ終了したらするイベント.
		eTouch2Move,	// @brief 2番目のタッチ移動したらするイベント.
		eTouchZoom,		// @brief ピンチズームしたらするイベント.
		eTouchDragSelect,
	}
	
	public struct InputInfo{
		public InputEvent inputEvent;	// @brief InputManagerBase.InputEvent参照.
		// mousedeapos
		public object param1;		// 引数は各TouchEventごと
		// mousedelta
		public object param2;		// 引数は各TouchEventごと
	}
	
	void Awake()
	{
		touchEventListenerDictionary = new SortedDictionary<InputOrder, TouchEventListener>();
	}
	
	
	void Start ()
	{
		if(SystemInfo.deviceType == DeviceType.Desktop)
		{
			inputCore = gameObject.AddComponent<InputMouse>();
		}
		else
		{
			inputCore = gameObject.AddComponent<InputTouch2Player>();
			((InputTouch2Player)inputCore).divideMode = divideMode;
		}
		
		inputCore.Initialize(this, OnInput);
	}

	public void OnInput(InputInfo info)
	{
		if(enable)
		{
			// 入力情報をリスナーに転送
			BroadcastInput(info);
		}
	}
		
	private void BroadcastInput(InputInfo info)
	{
		// Listeners must not add or remove listeners during this loop, since changing a
		// SortedDictionary inside foreach throws.
		foreach( KeyValuePair<InputOrder, TouchEventListener> kv in touchEventListenerDictionary)
		{
			var action = kv.Value;

			// 入力情報をこのリスナーが処理したかどうか
			bool consumed = action(info);

			// リスナーが trueを返したらそこでブロードキャストは終了する
			if(consumed)
				break;
		}
	}
	
	public void AddEventListener(TouchEventListener Listener, InputOrder order)
	{
		// If the order is already taken, the existing listener stays and the new one is silently
		// ignored.
		if(!touchEventListenerDictionary.ContainsKey(order))
		{
			touchEventListenerDictionary.Add(order, Listener);
		}
	}

	/// <summary>
	/// 通知先リストからの削除
	/// </summary>
	public void RemoveEventListener(TouchEventListener Listener)
	{
		foreach( KeyValuePair<InputOrder, TouchEventListener> kv in touchEventListenerDictionary)
		{
			if(kv.Value == Listener)
			{
				touchEventListenerDictionary.Remove(kv.Key);
				return;
			}
		}
	}

	public void RemoveEventListener(InputOrder order)
	{
		if(touchEventListenerDictionary.ContainsKey(order))
		{
			touchEventListenerDictionary.Remove(order);
		}
	}

	public void Reset()
	{
		touchEventListenerDictionary.Clear();
	}
};

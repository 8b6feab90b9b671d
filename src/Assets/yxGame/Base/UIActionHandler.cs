/*
 * Singleton hub that forwards UI actions and press events to subscribed handlers. UIEvent
 * components call HandleAction. When nothing is subscribed, both calls do nothing.
 */
using UnityEngine;
using jalriNor.UI;
using jalriNor.Cs;
using jalriNor.Unity;

/**
 * UI行为处理器
 * 
 */

public class UIActionHandler : SingletonScript<UIActionHandler> {

	/**
	 * UI动作处理委托函数
	 * 
	 * @param uiAction 动作类型
	 * @param actionValue 需要被处理的值
	 * @param uiEvent 事件组件
	 * 
	 */
	public delegate bool OnHandleAction (UIAction uiAction, string actionValue, UIEvent uiEvent);

	/**
	 * UI动作处理委托
	 * 
	 */
	public event OnHandleAction onHandleAction;

	public delegate void OnPressed (GameObject go, bool pressed);

	public event OnPressed onPressed;
	
	/// <summary>
	/// Passes the pressed GameObject and its press state straight to every subscriber of onPressed.
	/// </summary>
	public void HandlePressed(GameObject go, bool pressed){
		if(onPressed != null){
			onPressed(go, pressed);
		}
	}

	public void HandleAction (UIAction uiAction, string actionValue, UIEvent uiEvent)
	{
		bool handled = false;
		if (onHandleAction != null) {
			handled = onHandleAction (uiAction, actionValue, uiEvent);
		}
	}
}

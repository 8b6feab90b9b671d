/*
 * Turns NGUI clicks on its GameObject into DoAction plus the onClick event carrying obj, and
 * forwards presses to the UIActionHandler singleton. lastTime is static, so the half-second guard
 * spans every button. A click at 10.0 s passes, a click on any button at 10.3 s is dropped, and
 * one at 10.6 s passes.
 */
using jalriNor.UI;
using UnityEngine;

public class NGUIClick : UIEvent
{
	public event OnClick onClick;

	public object obj;

	private static float lastTime = 0f;//上次点击时间

	private void Awake()
	{
		UIEventListener.Get(gameObject).onClick += new UIEventListener.VoidDelegate(this.ButtonClick);
		UIEventListener.Get(gameObject).onPress += new UIEventListener.BoolDelegate(this.ButtonPressed);
	}

	private void ButtonClick(GameObject button)
	{
        if (Time.realtimeSinceStartup - lastTime > 0.5f)//防止快速点击
        {
            lastTime = Time.realtimeSinceStartup; 
		    DoAction();
		    if (this.onClick != null)
		    {
			    this.onClick(gameObject, this.obj);
		    }
        }
	}

	private void ButtonPressed(GameObject button, bool state)
	{
		jalriNor.Unity.SingletonScript<UIActionHandler>.Instance.HandlePressed(button, state);
	}

	public void ClearListener()
	{
		this.onClick = null;
	}

	public delegate void OnClick(GameObject go, object obj);
}

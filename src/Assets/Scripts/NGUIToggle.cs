/*
 * Two-state switch built from child colliders whose names contain "on" and "off", bound by its
 * type to the Voice or Notifacation setting of MyEnvironment. OnEnable shows the state stored in
 * the environment. A click on the visible on object switches the setting off, and a click on the
 * off object switches it on. Notification changes are also passed to testAndroid.Notification, and
 * the group, when set, is told of each change.
 */
using System;
using Saber.Constant;
using UnityEngine;
using jalriNor.Unity;

public class NGUIToggle : MonoBehaviour
{
	private GameObject on;

	private GameObject off;

	private bool isShow = false;

	private GameObject page;

	private NGUIToggleGroup group;

	public ToggleType type;

	private MyEnvironment en;

	private void Awake()
	{
		// Includes inactive children, because Choose and UnChoose keep one of the two state
		// objects hidden. Matching is by substring, so any collider whose name contains "on" (for
		// example "button") is taken as the on object, and with several matches the last one wins.
		foreach (BoxCollider boxCollider in GetComponentsInChildren<BoxCollider>(true))
		{
			UIEventListener.Get(boxCollider.gameObject).onClick += new UIEventListener.VoidDelegate(this.ButtonClick);
			if (boxCollider.name.Contains("on"))
			{
				this.on = boxCollider.gameObject;
			}
			if (boxCollider.name.Contains("off"))
			{
				this.off = boxCollider.gameObject;
			}
		}
        this.en = MyEnvironment.GetInstance();
	}

    void OnEnable()
    {
        if (this.type == ToggleType.Music)
        {
            if (this.en.Voice)
            {
                Choose();
            }
            else
            {
                UnChoose();
            }
        }
        if (this.type == ToggleType.Notification)
        {
            if (this.en.Notifacation)
            {
                Choose();
            }
            else
            {
                UnChoose();
            }
        }
    }

	public void SetGroup(NGUIToggleGroup group)
	{
		this.group = group;
	}

	/// <summary>
	/// The on object is visible while the setting is on, so clicking it turns the setting off, and
	/// clicking the off object turns it on.
	/// </summary>
	private void ButtonClick(GameObject button)
	{
		if (this.isShow)
		{
			return;
		}
		if (button.name.Contains("on"))
		{
			this.UnChoose();
			if (this.group != null)
			{
				this.group.UnChoose(this);
			}
			if (this.type == ToggleType.Music)
			{
                en.Voice = false;
            }
			if (this.type == ToggleType.Notification)
			{
                en.Notifacation = false;
				testAndroid.Notification(false);
			}
		}
		else if (button.name.Contains("off"))
		{
			this.Choose();
			if (this.group != null)
			{
				this.group.Choose(this);
			}
			if (this.type == ToggleType.Music)
			{
                en.Voice = true;
            }
			if (this.type == ToggleType.Notification)
			{
                en.Notifacation = true;
				testAndroid.Notification(true);
			}
		}
	}

	/// <summary>
	/// Requires on and off to have been found in Awake; page is toggled as well when it is set.
	/// </summary>
	public void UnChoose()
	{
		if (this.page)
		{
			this.page.SetActiveRecursively(false);
		}
		this.on.SetActiveRecursively(false);
		this.off.SetActiveRecursively(true);
	}

	public void Choose()
	{
		if (this.page)
		{
			this.page.SetActiveRecursively(true);
		}
		this.on.SetActiveRecursively(true);
		this.off.SetActiveRecursively(false);
	}
}

/*
 * Handles string-argument callbacks and turns them into game actions through the MyEnvironment
 * singleton: purchases, video results, quitting, and a time value that is raised through
 * onHandleAction. The first instance takes the static instance slot, and any later one destroys
 * its GameObject. The video bonus is granted only when a completed event arrives before the hide
 * event.
 */
using System;
using Saber.Constant;
using UnityEngine;

public class AndroidReceiver : MonoBehaviour
{
	private MyEnvironment environment;

	public static AndroidReceiver instance;

	private bool video = false;

	public event OnHandleAction onHandleAction;

	private void Awake()
	{
		this.environment = MyEnvironment.GetInstance();
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	/// <summary>
	/// Does nothing when not connected or when no player exists. Otherwise ids 0–5 buy coins 1–6,
	/// ids 6–11 buy bucks 1–6, and 12 or above buys the limited offer; for example, "7" calls
	/// buyBuck(2). A non-numeric id makes int.Parse throw.
	/// </summary>
	private void Purchase(string id)
	{
		if (!KBEngine.KBEngineApp.app.isConnect() || KBEngine.KBEngineApp.app.player() == null)
		{
			return;
		}
		int index = int.Parse(id);
		if (index < 6)
		{
			this.environment.buyCoin(index + 1);
		}
		else if (index < 12)
		{
			this.environment.buyBuck(index - 5);
		}
		else
		{
			this.environment.LimitedOfferBuy();
		}
	}

	private void onVideoCompleted()
	{
		this.video = true;
	}

	private void onVideoStarted()
	{
	}

	private void onVideoShow()
	{
	}

	private void onVideoHide()
	{
		if (this.video)
		{
			this.environment.getVideoBonus();
		}
		this.video = false;
	}

	private void onVideoFetchFailed()
	{
		this.environment.VideoInit(false);
	}

	private void onVideoFetchCompleted()
	{
		this.environment.VideoInit(true);
	}

	private void Quit(string id)
	{
		Application.Quit();
	}

	private void shijian(string time)
	{
		if (this.onHandleAction != null)
		{
			this.onHandleAction(long.Parse(time));
		}
	}

	public delegate void OnHandleAction(long ticks);
}

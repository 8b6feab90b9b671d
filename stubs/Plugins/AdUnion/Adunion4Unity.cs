// Stand-in for the AdUnion ad and billing SDK (Adunion4Unity, AdPayCallback): ads are logged and close at once; billing always answers unpaid.
using System.Collections.Generic;
using UnityEngine;

public class Adunion4Unity
{
	static readonly Adunion4Unity instance = new Adunion4Unity();
	static bool paid;

	public static Adunion4Unity Instance { get { return instance; } }

	// Only a test's own call may make billing pay; nothing in the game, the host or a setting calls this.
	public static void TestOnly_SetPaid(bool value)
	{
		paid = value;
	}

	public void ShowFullScreenAd(string adPlaceId)
	{
		Debug.Log("[ad] fullscreen " + adPlaceId);
	}

	public void ShowBanner(string adPlaceId)
	{
		Debug.Log("[ad] banner " + adPlaceId);
	}

	public void CloseBanner()
	{
		Debug.Log("[ad] banner closed");
	}

	public void MoreGame()
	{
		Debug.Log("[ad] more games");
	}

	public void Pay(int payId)
	{
		Debug.Log("[ad] pay " + payId + (paid ? " paid" : " not paid"));
		if (paid) AdPayCallback.Instance.Paid(payId);
	}
}

public class AdPayCallback
{
	public delegate void PayCallback(int payId);

	static readonly AdPayCallback instance = new AdPayCallback();

	PayCallback callback;
	readonly List<int> pending = new List<int>();

	public static AdPayCallback Instance { get { return instance; } }

	// The game calls Pay before SetCallback, so a paid answer waits until a callback is set.
	public void SetCallback(PayCallback cb)
	{
		callback = cb;
		Deliver();
	}

	internal void Paid(int payId)
	{
		pending.Add(payId);
		Deliver();
	}

	void Deliver()
	{
		while (callback != null && pending.Count > 0)
		{
			int payId = pending[0];
			pending.RemoveAt(0);
			callback(payId);
		}
	}
}

/*
 * Linearly tweens the fillAmount of the UISprite on the same object from from to to. With no
 * sprite, setting does nothing and reading gives 0.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Progress")]
public class TweenProgress : UITweener
{
	public float from = 0f;

	public float to = 0f;

	private UISprite sprite;

	public float offset
	{
		get
		{
			if (this.sprite != null)
			{
				return this.sprite.fillAmount;
			}
			return 0f;
		}
		set
		{
			if (this.sprite != null)
			{
				this.sprite.fillAmount = value;
			}
		}
	}

	private void Awake()
	{
		this.sprite = GetComponent<UISprite>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.offset = this.from * (1f - factor) + this.to * factor;
	}
}

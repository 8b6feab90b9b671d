/*
 * Cross-fades two sprite lists: the tweened value becomes the alpha of every sprite in alpha1, and
 * one minus it becomes the alpha of every sprite in alpha2. With the defaults from 1 and to 0,
 * factor 0.25 gives 0.75 for alpha1 and 0.25 for alpha2. Awake forces ping-pong style and a
 * duration taken from dur.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Alphas")]
public class TweenAlphas : UITweener
{
	public List<UISprite> alpha1;

	public List<UISprite> alpha2;

	public float to = 0f;

	public float alpha = 0f;

	public float from = 1f;

	public float dur = 0.9f;

	public float offset
	{
		get
		{
			return this.alpha;
		}
		set
		{
			this.alpha = value;
			for (int i = 0; i < this.alpha1.Count; i++)
			{
				this.alpha1[i].alpha = this.alpha;
			}
			for (int j = 0; j < this.alpha2.Count; j++)
			{
				this.alpha2[j].alpha = 1f - this.alpha;
			}
		}
	}

	private void Awake()
	{
		style = UITweener.Style.PingPong;
		duration = this.dur;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.offset = this.from * (1f - factor) + this.to * factor;
	}
}

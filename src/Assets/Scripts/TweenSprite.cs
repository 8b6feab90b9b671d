/*
 * Switches the target sprite's name from from to to at the tween's halfway point, and always
 * leaves to showing once the tween finishes.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Sprite")]
public class TweenSprite : UITweener
{
	public UISprite target;

	public string from;

	public string to;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (isFinished)
		{
			this.target.spriteName = this.to;
		}
		else if (factor < 0.5f)
		{
			this.target.spriteName = this.from;
		}
		else
		{
			this.target.spriteName = this.to;
		}
	}
}

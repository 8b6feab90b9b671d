/*
 * Linearly tweens the relativeSize of the UIStretch on the same object. With no UIStretch, setting
 * does nothing and reading gives zero.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Stretch")]
public class TweenStretch : UITweener
{
	public Vector2 from;

	public Vector2 to;

	private UIStretch stretch;

	public Vector2 offset
	{
		get
		{
			if (this.stretch != null)
			{
				return this.stretch.relativeSize;
			}
			return Vector2.zero;
		}
		set
		{
			if (this.stretch != null)
			{
				this.stretch.relativeSize = value;
			}
		}
	}

	private void Awake()
	{
		this.stretch = GetComponent<UIStretch>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.offset = this.from * (1f - factor) + this.to * factor;
	}
}

/*
 * Linearly moves the relativeOffset of the UIAnchor on the same object from from to to as the
 * factor goes from 0 to 1. Without an anchor, setting does nothing and reading gives zero.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Anchor")]
public class TweenAnchor : UITweener
{
	public Vector2 from;

	public Vector2 to;

	private UIAnchor anchor;

	public Vector2 offset
	{
		get
		{
			if (this.anchor != null)
			{
				return this.anchor.relativeOffset;
			}
			return Vector2.zero;
		}
		set
		{
			if (this.anchor != null)
			{
				this.anchor.relativeOffset = value;
			}
		}
	}

	private void Awake()
	{
		this.anchor = GetComponent<UIAnchor>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.offset = this.from * (1f - factor) + this.to * factor;
	}
}

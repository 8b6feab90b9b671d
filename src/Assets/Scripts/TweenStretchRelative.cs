/*
 * Tweens a UIStretch's size as multipliers of the relativeSize captured in Start. Start also
 * replaces any UIStretch assigned in the inspector.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Tween Stretch Relative")]
public class TweenStretchRelative : UITweener
{
	public Vector2 from;

	public Vector2 to;

	public UIStretch stretch;

	public Vector2 origRelativeSize;

	private Vector2 result;

	private Vector2 temp;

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

	private void Start()
	{
		this.stretch = GetComponent<UIStretch>();
		this.origRelativeSize = this.stretch.relativeSize;
	}

	/// <summary>
	/// Scales each axis separately: a result of (2, 1) on an original size of (0.5, 0.8) sets (1,
	/// 0.8).
	/// </summary>
	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.result = this.from * (1f - factor) + this.to * factor;
		this.temp.x = this.result.x * this.origRelativeSize.x;
		this.temp.y = this.result.y * this.origRelativeSize.y;
		this.offset = this.temp;
	}
}

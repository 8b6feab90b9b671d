/*
 * Tweens the reciprocal of the orthographic size, so the interpolation is linear in zoom rather
 * than in size. For example, from 1 to 2 at factor 0.5 gives 1.5, which is a size of about 0.667.
 * Values of zero or below set the size to 0, and a size of zero or below reads as 0.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Camera Scale")]
public class TweenCameraScale : UITweener
{
	public Camera mCamera;

	public float from = 0f;

	public float to = 0f;

	public float offset
	{
		get
		{
			if (this.mCamera != null)
			{
				if (this.mCamera.orthographicSize > 0f)
				{
					return 1f / this.mCamera.orthographicSize;
				}
				return 0f;
			}
			else
			{
				return 0f;
			}
		}
		set
		{
			if (this.mCamera != null)
			{
				if (value > 0f)
				{
					this.mCamera.orthographicSize = 1f / value;
				}
				else
				{
					this.mCamera.orthographicSize = 0f;
				}
			}
		}
	}

	private void Awake()
	{
		this.mCamera = GetComponent<Camera>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.offset = this.from * (1f - factor) + this.to * factor;
	}
}

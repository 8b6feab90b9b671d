/*
 * Tweens the camera's local position, measured in multiples of the box collider's size with the
 * sign flipped.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/Tween/Tween Camera Position")]
[RequireComponent(typeof(BoxCollider))]
public class TweenCameraPosition : UITweener
{
	public Camera mCamera;

	public BoxCollider mBoxCollider;

	public Vector3 from;

	public Vector3 to;

	public Vector3 offset
	{
		get
		{
			if (this.mCamera != null)
			{
				return new Vector3(-this.mCamera.transform.localPosition.x / this.mBoxCollider.size.x, -this.mCamera.transform.localPosition.y / this.mBoxCollider.size.y, this.mCamera.transform.localPosition.z);
			}
			return Vector3.zero;
		}
		set
		{
			if (this.mCamera != null)
			{
				// A value of (0.5, 0.2) with a collider size of 10 by 4 puts the camera at x -5
				// and y -0.8. The camera's own z is kept, so the z of from and to has no effect
				// when setting.
				this.mCamera.transform.localPosition = new Vector3(-value.x * this.mBoxCollider.size.x, -value.y * this.mBoxCollider.size.y, this.mCamera.transform.localPosition.z);
			}
		}
	}

	private void Awake()
	{
		this.mCamera = GetComponent<Camera>();
		this.mBoxCollider = GetComponent<BoxCollider>();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.offset = this.from * (1f - factor) + this.to * factor;
	}
}

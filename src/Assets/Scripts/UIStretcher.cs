/*
 * Configures a UIStretch on its own GameObject to stretch on both axes, adding one if needed. With
 * Scale on, the size comes from width and height in pixels of an 800 by 480 design screen, adapted
 * to the real screen according to scaleType. With Scale off, the fixed relativeSize and container
 * are passed through. Setting Scale reapplies the configuration at once.
 */
using UnityEngine;

public class UIStretcher : MonoBehaviour
{
	public enum ScaleType
	{
		Width,
		Height,
		Min,
		Both
	}

	public Camera uiCamera;

	public bool runOnlyOnce = false;

	public int width = 0;

	public int height = 0;

	public UIStretch uiStretch = null;

	private bool scale = true;

	public ScaleType scaleType = ScaleType.Min;

	public int origScreenWidth = 800;

	public int origScreenHeight = 480;

	public Vector2 relativeSize;

	public GameObject container;

	public bool Scale
	{
		get
		{
			return this.scale;
		}
		set
		{
			this.scale = value;
			this.Set();
		}
	}

	/// <summary>
	/// With runOnlyOnce set, the component disables itself right after configuring, and Set also
	/// copies the flag to the UIStretch.
	/// </summary>
	private void Awake()
	{
		this.Set();
		if (this.runOnlyOnce)
		{
			enabled = false;
		}
	}

	private void Set()
	{
		this.uiStretch = gameObject.GetComponent<UIStretch>();
		if (this.uiStretch == null)
		{
			this.uiStretch = gameObject.AddComponent<UIStretch>();
		}
		this.uiStretch.uiCamera = this.uiCamera;
		this.uiStretch.style = UIStretch.Style.Both;
		this.uiStretch.runOnlyOnce = this.runOnlyOnce;
		if (this.scale)
		{
			this.uiStretch.relativeSize = this.GetRelativeSize();
			this.uiStretch.container = null;
		}
		else
		{
			this.uiStretch.relativeSize = this.relativeSize;
			this.uiStretch.container = this.container;
		}
	}

	/// <summary>
	/// Returns sizes as fractions of the screen. Min picks the axis with the smaller ratio so the
	/// element keeps its aspect. For example, on a 1600 by 480 screen with width 400 and height
	/// 240, heightRatio 1 wins, giving x = 400/1600 = 0.25 and y = 0.5, which is 400 by 240 pixels.
	/// Both scales each axis by its own ratio.
	/// </summary>
	private Vector2 GetRelativeSize()
	{
		float x = 0f;
		float y = 0f;
		float widthRatio = (float)Screen.width / this.origScreenWidth;
		float heightRatio = (float)Screen.height / this.origScreenHeight;
		ScaleType type = this.scaleType;
		if (this.scaleType == ScaleType.Min)
		{
			if (widthRatio < heightRatio)
			{
				type = ScaleType.Width;
			}
			else
			{
				type = ScaleType.Height;
			}
		}
		switch (type)
		{
		case ScaleType.Width:
			x = (float)this.width / this.origScreenWidth;
			y = this.height * widthRatio / Screen.height;
			break;
		case ScaleType.Height:
			x = this.width * heightRatio / Screen.width;
			y = (float)this.height / this.origScreenHeight;
			break;
		case ScaleType.Min:
		case ScaleType.Both:
		default:
			x = (float)this.width / this.origScreenWidth;
			y = (float)this.height / this.origScreenHeight;
			break;
		}
		return new Vector2(x, y);
	}
}

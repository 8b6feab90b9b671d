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

	public UIStretcher.ScaleType scaleType = UIStretcher.ScaleType.Min;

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

	private void Awake()
	{
		this.Set();
		if (this.runOnlyOnce)
		{
			base.enabled = false;
		}
	}

	private void Set()
	{
		this.uiStretch = base.gameObject.GetComponent<UIStretch>();
		if (this.uiStretch == null)
		{
			this.uiStretch = base.gameObject.AddComponent<UIStretch>();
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

	private Vector2 GetRelativeSize()
	{
		float x = 0f;
		float y = 0f;
		float num = (float)Screen.width * 1f / (float)this.origScreenWidth;
		float num2 = (float)Screen.height * 1f / (float)this.origScreenHeight;
		UIStretcher.ScaleType type = this.scaleType;
		if (this.scaleType == UIStretcher.ScaleType.Min)
		{
			bool flag = num < num2;
			if (flag)
			{
				type = UIStretcher.ScaleType.Width;
			}
			else
			{
				type = UIStretcher.ScaleType.Height;
			}
		}
		switch (type)
		{
		case UIStretcher.ScaleType.Width:
			x = (float)this.width * 1f / (float)this.origScreenWidth;
			y = (float)this.height * num / (float)Screen.height;
			break;
		case UIStretcher.ScaleType.Height:
			x = (float)this.width * num2 / (float)Screen.width;
			y = (float)this.height * 1f / (float)this.origScreenHeight;
			break;
		case UIStretcher.ScaleType.Min:
		case UIStretcher.ScaleType.Both:
		default:
			x = (float)this.width * 1f / (float)this.origScreenWidth;
			y = (float)this.height * 1f / (float)this.origScreenHeight;
			break;
		}
		return new Vector2(x, y);
	}
}

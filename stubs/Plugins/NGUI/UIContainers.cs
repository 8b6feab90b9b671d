// Stand-in for NGUI 3.x containers and controls (UITable with the project's patch field `show`, UIProgressBar/UISlider, UIButton, UIImageButton, scroll views): no layout is computed.
using UnityEngine;

public class UITable : MonoBehaviour
{
	public bool show = true;
	public bool repositionNow;

	public void Reposition()
	{
		repositionNow = false;
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
	public float length = 400f;

	// A drag along the track moves the thumb by the finger's motion over the track's length in pixels.
	void OnDrag(Vector2 delta) { value += delta.x / length; }
}

public class UIButton : MonoBehaviour
{
	public Color disabledColor = Color.grey;

	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			else enabled = value;
		}
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

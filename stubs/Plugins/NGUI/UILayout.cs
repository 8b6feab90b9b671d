// Stand-in for NGUI 3.x layout and camera helpers (UIAnchor, UIStretch, UICamera, NGUITools): settings are held, no screen layout is computed.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public GameObject container;
	public Vector2 relativeOffset = Vector2.zero;
}

public class UIStretch : MonoBehaviour
{
	public enum Style { None, Both }

	public Camera uiCamera;
	public GameObject container;
	public Style style = Style.None;
	public bool runOnlyOnce = true;
	public Vector2 relativeSize = Vector2.one;
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;

	void Awake()
	{
		// Only the first camera to wake sets it; NGUI sets it per event.
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T comp = go.GetComponent<T>();
		for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent)
			comp = t.gameObject.GetComponent<T>();
		return comp;
	}
}

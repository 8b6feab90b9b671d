using UnityEngine;

public class Location : MonoBehaviour
{
	public Vector2 offset;
	
	//将世界坐标转为UI坐标
	public Vector3 WorldToUI(Vector3 point)
	{
		Vector3 uiPoint = NGUITools.FindInParents<UICamera>(gameObject).camera.ScreenToWorldPoint(point);
		uiPoint.z = 0;
		return uiPoint;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The offset is a fraction of the screen size, so (0.5,0.5) puts the object at screen
		// centre.
		transform.position = WorldToUI(new Vector2(offset.x * Screen.width,offset.y * Screen.height));
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}

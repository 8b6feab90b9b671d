/*
 * Health bar that follows a ship in the UI. setShip binds the ship, shows its name and type icon,
 * and drops the target marker for non-targets. LateUpdate places the bar at the ship's hp_position
 * as seen through the main camera and enlarges it when the field of view is 10. It nearly hides
 * the bar when the ship is behind the camera, dead, undetected and not friendly, or behind the
 * "shan" layer. It also eases the fill toward the current health over one second and colours the
 * bar by team.
 */
using System;
using UnityEngine;
using Saber.Constant;
using Saber.Info;

public class NGUIXuetiaoItem : MonoBehaviour
{
	private bool has_init = false;
	private UILabel id;
	private UISprite xuetiao;
	
	public GameObject target;
	
	public UISprite type;
	
	private UIAnchor an;
	private Camera ca;
	public ShipController ship;
	
	private CameraController cac;
	
	private Transform tt;
	
	public Camera uc;
	
	
	private void find(Transform t)
	{
		for(int i = 0;i < t.GetChildCount();i++)
		{
			find(t.GetChild(i));
		}
		if(t.name.Equals("name"))
			id = t.GetComponent<UILabel>();
		if(t.name.Equals("xuetiao"))
			xuetiao = t.GetComponent<UISprite>();
	}
	
	private void init()
	{
		if(has_init)
			return;
		an = GetComponent<UIAnchor>();
		ca = Camera.mainCamera;
		find(transform);
	}

	public void setShip(ShipController ship , string name)
	{
		this.ship = ship;
		id.text = name;
		gameObject.SetActiveRecursively(true);
		if(!ship.is_target && target != null)
		{
			Destroy(target);
		}
		if(ship.type.Contains("dd"))
		{
			type.spriteName = "tubiao_quzhu";
		}
		if(ship.type.Contains("turrets"))
		{
			type.spriteName = "tubiao_paota";
			type.gameObject.active = false;
		}
		if(ship.type.Contains("ca"))
		{
			type.spriteName = "tubiao_xunyang";
		}
		if(ship.type.Contains("bb"))
		{
			type.spriteName = "tubiao_zhanlie";
		}
		
	}
	
	public void Awake()
	{
		init();
	}
	
	private float change_time = 0f;
	
	//将世界坐标转为UI坐标
	public Vector3 WorldToUI(Vector3 point)
	{
		if(Camera.main == null)
			return Vector3.zero;
		Vector3 pos = Camera.main.WorldToScreenPoint(point);
		Vector3 uiPoint = uc.ScreenToWorldPoint(pos);
		uiPoint.z = 0;
		return uiPoint;
	}
	
	public void LateUpdate()
	{
		if(ship != null)
		{
			if(tt == null)
			{
				tt = GameController.instance.ca.ship.transform;
				cac = GameController.instance.ca;
			}
			Vector3 p = ca.WorldToScreenPoint(ship.transform.position);
			transform.position = WorldToUI(ship.hp_position.position);
			
			float scale = 1f;
			if(ca.fieldOfView == 10)
			{
				scale += 0.5f;
			}
			transform.localScale = Vector3.one * scale;
			if(p.z < 0 || ship.hp <= 0 || !(ship.detected || ship.friend) || 
				Physics.Linecast(cac.cm.transform.position,ship.hp_position.transform.position,1 << LayerMask.NameToLayer("shan")))
			{
				GetComponent<UIWidget>().alpha = 0.01f;
			}
			else
			{
				GetComponent<UIWidget>().alpha = 1f;
			}
			float n_xue = ship.hp/ship.max_hp;
			if(mubiao_xue != n_xue)
			{
				// A jump from an emptied bar to full health snaps straight to full with no
				// animation.
				if(xue == 0f && n_xue == 1)
				{
					change_time = 0f;
					xuetiao.fillAmount = mubiao_xue = now_xue = xue = 1;
				}
				else
				{
					// Otherwise a one-second animation starts from the value now shown.
					change_time = 1f;
					mubiao_xue = n_xue;
					xue = now_xue;
				}
			}
			if(change_time > 0)
			{
				change_time -= Time.deltaTime;
				if(change_time <= 0)
				{
					change_time = 0;
					now_xue = xue = mubiao_xue;
				}
				else
				{
					// E.g. going from 1 to 0.6, after 0.25 s change_time is 0.75 and the bar shows
					// Lerp(1, 0.6, 0.25) = 0.9.
					now_xue = Mathf.Lerp(xue,mubiao_xue,1f - change_time);
				}
				xuetiao.fillAmount = now_xue;
			}
			
			if(ship.team != GameController.instance.ship.team)
			{
				xuetiao.color = id.color = type.color = Color.red;
			}
			else
			{
				xuetiao.color = id.color = type.color = Color.green;
			}
		}
		else
		{
			GetComponent<UIWidget>().alpha = 0.01f;
		}
	}

	float Fomat = 50f;
	/// <summary>
	/// Start of the current animation; mubiao_xue is its target and now_xue the value shown.
	/// </summary>
	float xue = 1f;
	float mubiao_xue = 1f;
	float now_xue = 1f;
}

/*
 * Runs a kill feed from a pool of twelve label objects: Start clones the template eleven times and
 * parks all of them hidden. Each onKilled event takes a pooled label, writes the padded,
 * team-coloured killer and victim names, stacks it below the entries already shown through its
 * anchor offset and records the time. Update retires the oldest entry after three seconds, returns
 * its object to the pool and moves the rest up one slot.
 */
using KBEngine;
using System.Collections.Generic;
using UnityEngine;

public class KillInfoList : MonoBehaviour
{
	
	private static string enemy_color = "[D2691E]";
	private static string friend_color = "[00F5FF]";
	private static string end = "[-]";
	
	private static float show_time = 3f;
	
	public GameObject item;
	
	private LinkedList<kill_info_item> list;
	
	private LinkedList<GameObject> items;
	
	private void Start ()
	{
		Event.registerOut("onKilled", this, "onKilled");
		items = new LinkedList<GameObject>();
		for(int i = 1;i < 12; i++)
		{
			GameObject tmp = Instantiate(item) as GameObject;
			tmp.transform.parent = item.transform.parent;
			tmp.transform.localScale = Vector3.one;
			BackItem(tmp);
		}
		BackItem(item);
		list = new LinkedList<kill_info_item>();
	}
	
	private GameObject getItem()
	{
		// With the pool empty all twelve labels are on screen, so the oldest entry is backdated
		// past show_time and Update runs at once to recycle it.
		if(items.Count == 0)
		{
			list.First.Value.t = -show_time;
			Update();
		}
		GameObject ret =  items.First.Value;
		items.RemoveFirst();
		return ret;
	}
	
	private void BackItem(GameObject g)
	{
		items.AddLast(g);
		g.active = false;
	}
	
	public string tianchong_qian(string s)
	{
		// Left-pads to at least 11 characters, e.g. "Bob" becomes eight spaces then "Bob"; longer
		// strings come back unchanged.
		while(s.Length < 11)
		{
			s = " "+s;
		}
		return s;
	}
	
	public string tianchong_hou(string s)
	{
		while(s.Length < 11)
		{
			s += " ";
		}
		return s;
	}
	
	private string friend(string name)
	{
		return friend_color+name+end;
	}
	
	private string enemy(string name)
	{
		return enemy_color+name+end;
	}
	
	public void onKilled(int id,int tar_id)
	{
		GameObject g = getItem();
		Avatar e = (Avatar)KBEngineApp.app.findEntity(id);
		Avatar tar = (Avatar)KBEngineApp.app.findEntity(tar_id);
		string killer = tianchong_hou(e.getName());
		string killed = tianchong_qian(tar.getName());
		if(e.team == GameController.instance.team)
		{
			killer = tianchong_hou(friend(killer));
		}
		else
		{
			killer = tianchong_hou(enemy(killer));
		}
		if(tar.team == GameController.instance.team)
		{
			killed = tianchong_qian(friend(killed));
		}
		else
		{
			killed = tianchong_qian(enemy(killed));
		}
		g.GetComponent<UILabel>().text = killer+"killed"+killed;
		kill_info_item k_item = new kill_info_item(g,Time.time,g.GetComponent<UIAnchor>());
		// Each new entry goes one slot lower: with two entries shown it gets y = -0.4.
		k_item.a.relativeOffset = new Vector2(0,list.Count * -0.2f);
		g.active = true;
		list.AddLast(k_item);
	}
	
	private void OnDestroy()
	{
		Event.deregisterOut(this);
	}
	
	private void Update()
	{
		if(list.Count > 0)
		{
			LinkedListNode<kill_info_item> first = list.First;
			if(Time.time - first.Value.t >= show_time)
			{
				list.RemoveFirst();
				BackItem(first.Value.g);
				// Removing the top entry shifts every remaining one up by 0.2, so slot k stays at
				// -0.2 * k.
				foreach(kill_info_item i in list)
				{
					i.a.relativeOffset = new Vector2(0,i.a.relativeOffset.y + 0.2f);
				}
			}
		}
	}
}

class kill_info_item
{
	public GameObject g;
	public UIAnchor a;
	public float t;
	
	
	public kill_info_item(GameObject g,float t,UIAnchor a)
	{
		this.g = g;
		this.t = t;
		this.a = a;
	}
}

using UnityEngine;

public class NGUIToggleGroup : MonoBehaviour
{
	public bool isMultipleChoose = false;

	private NGUIToggle[] toggles;

	private NGUIToggle current;

	private void Start()
	{
		this.toggles = GetComponentsInChildren<NGUIToggle>();
		NGUIToggle[] array = this.toggles;
		foreach (NGUIToggle nguitoggle in array)
		{
			nguitoggle.SetGroup(this);
		}
		if (!this.isMultipleChoose) this.Choose(this.toggles[0]);
	}

	public void Choose(NGUIToggle toggle)
	{
		if (!this.isMultipleChoose)
		{
			NGUIToggle[] array = this.toggles;
			foreach (NGUIToggle nguitoggle in array)
			{
				if (nguitoggle != toggle)
				{
					nguitoggle.UnChoose();
				}
			}
		}
		this.current = toggle;
		if (this.current != null)
		{
			this.current.Choose();
		}
	}

	public void UnChoose(NGUIToggle toggle)
	{
	}
}

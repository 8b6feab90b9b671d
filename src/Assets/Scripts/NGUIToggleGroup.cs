/*
 * Collects the NGUIToggle children at start, registers itself with each one, and in single-choice
 * mode selects the first, which needs at least one toggle. In that mode, Choose turns every other
 * toggle off before turning the given one on and recording it as current.
 */
using UnityEngine;

public class NGUIToggleGroup : MonoBehaviour
{
	public bool isMultipleChoose = false;

	private NGUIToggle[] toggles;

	private NGUIToggle current;

	private void Start()
	{
		this.toggles = GetComponentsInChildren<NGUIToggle>();
		foreach (NGUIToggle toggle in this.toggles)
		{
			toggle.SetGroup(this);
		}
		if (!this.isMultipleChoose) this.Choose(this.toggles[0]);
	}

	public void Choose(NGUIToggle toggle)
	{
		if (!this.isMultipleChoose)
		{
			foreach (NGUIToggle other in this.toggles)
			{
				if (other != toggle)
				{
					other.UnChoose();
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

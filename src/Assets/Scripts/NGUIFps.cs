/*
 * Looks up the UILabel on its own GameObject at start, replacing any label assigned in the
 * inspector.
 */
using UnityEngine;

public class NGUIFps : MonoBehaviour
{
	public UILabel uiLabel;

	public float updateInterval = 0.5f;

	private float accum = 0f;

	private int frames = 0;

	private float timeleft;

	private void Start()
	{
		this.uiLabel = GetComponent<UILabel>();
	}

	private void Update()
	{
	}
}

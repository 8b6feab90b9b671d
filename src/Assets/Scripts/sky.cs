/*
 * Scrolls this object's material texture sideways by t times 0.003 texture units per second.
 */
using UnityEngine;

public class sky : MonoBehaviour
{
	public float t = 1f;

	private void Start()
	{
	}

	private void Update()
	{
		renderer.material.mainTextureOffset += new Vector2(this.t * 0.003f * Time.deltaTime, 0f);
	}
}

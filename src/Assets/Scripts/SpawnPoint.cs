using UnityEngine;

/// <summary>
/// Carries only changjing; its Start and Update do nothing.
/// </summary>
public class SpawnPoint : MonoBehaviour {
    public int changjing;
	// Use this for initialization
	void Start () {
      
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

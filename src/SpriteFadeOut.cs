using UnityEngine;

/// <summary>
/// This class has no behaviour, so attaching it does nothing.
/// </summary>
public class SpriteFadeOut : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

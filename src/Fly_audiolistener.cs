using UnityEngine;

public class Fly_audiolistener : MonoBehaviour {

	public Transform flyPlayer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// flyPlayer must be assigned. The listener copies its position every frame.
		transform.position = flyPlayer.position;
	}
}

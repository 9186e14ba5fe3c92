using UnityEngine;

public class BeeperScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void Beep(){
	// Plays the attached audio source.
	audio.Play();
	}
}

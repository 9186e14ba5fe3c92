using UnityEngine;

public class HoneyFlyParticlesScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	// The object is removed once its particles finish.
	if(!particleSystem.isPlaying){
	Destroy(gameObject);
	}
	}
}

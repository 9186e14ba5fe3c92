/*
 * A pollen pickup that picks a random lifetime, uses it as its particle lifetime too, and destroys
 * itself when it runs out. Touching the ground stops it, and DontFollow sets the flag that
 * PickUpZone reads.
 */
using UnityEngine;

public class PollenScript : MonoBehaviour {
	
	public float pollenValue;
	public float maxAwakeTime;
	public float minAwakeTime;
	private float awakeTime;
	private float maxAwakeClock;

	public bool dontFollow;
	// Use this for initialization
	void Start () {
		awakeTime = Random.Range(minAwakeTime, maxAwakeTime);
		particleSystem.startLifetime = awakeTime;
	}
	
	// Update is called once per frame
	void Update () {
	maxAwakeClock+=Time.deltaTime;
	if(maxAwakeClock>=awakeTime){
	Destroy(gameObject);
	}
	}
	void OnTriggerEnter(Collider other){
	if(other.tag=="Ground"){
	rigidbody.velocity = Vector3.zero;
	}
	}
	public void DontFollow(){
	dontFollow = true;
	}
}

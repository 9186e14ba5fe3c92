/*
 * The punch hitbox: BeeScript.Punch enables the collider and Update turns it off after
 * howLongEnabledTime. Any other bee it touches in that window receives TakeAPunch with punchForce,
 * and a random punch sound plays.
 */
using UnityEngine;

public class FistScript : MonoBehaviour {
	public BeeScript myBee;
	private int myId;
	public float howLongEnabledTime;
	private float howLongEnabledClock;
	public float punchForce;
	public AudioClip[] punchSounds;
	// Use this for initialization
	void Start () {
	myId = myBee.myID;
	}
	
	// Update is called once per frame
	void Update () {
	if(collider.enabled==true){
	howLongEnabledClock+=Time.deltaTime;
	if(howLongEnabledClock>=howLongEnabledTime){
	howLongEnabledClock=0;
	collider.enabled=false;
	}
	}
	}
	void OnTriggerEnter(Collider other){
	if(other.tag=="Bee"){
	// Skips the owning bee by comparing IDs.
	if(other.GetComponent<BeeScript>().myID != myId){
	other.SendMessage("TakeAPunch", punchForce);
	audio.clip = punchSounds[Random.Range(0, punchSounds.Length)];
	audio.Play();
	}
	}
	}
}

/*
 * A trigger on a pollen's child object that locks onto the first non-full bee to enter it. Each
 * frame it sets the parent pollen's velocity toward that bee at a fixed speed, as long as the bee
 * isn't full and the pollen isn't marked not to follow.
 */
using UnityEngine;

public class PickUpZone : MonoBehaviour {
	
	
	private GameObject headingTo;
	private Vector3 distanceBetween;
	public float howFastToMoveTowards;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	if(transform.parent.GetComponent<PollenScript>().dontFollow==false){
	if(headingTo!=null){
	if(!headingTo.GetComponent<BeeScript>().CheckIfFull()){
	distanceBetween = headingTo.transform.position - transform.position;
	transform.parent.rigidbody.velocity=distanceBetween.normalized*howFastToMoveTowards;
	}
	}

	}
	
	}
	void OnTriggerEnter(Collider other){
	// The target is set only once and never cleared.
	if(other.gameObject.tag=="Bee" && headingTo==null && !other.GetComponent<BeeScript>().CheckIfFull()){ 
	headingTo=other.gameObject;
	
	}



	}
}

/*
 * A flower that scatters a random number of pollen once after timeToEject seconds, then stays for
 * howLongItsAroundForTime more seconds. After that it tells Rules that one flower has died, and it
 * shrinks until its scale reaches zero and it is destroyed.
 */
using UnityEngine;

public class FlowerScript : MonoBehaviour {
	public float howLongItsAroundForTime;
	private float howLongItsAroundForClock;
	private Rules FSM;
	public GameObject pollenPrefab;
	public int maxPollenAmount;
	public int minPollenAmount;
	private int pollenAmount;

	public float maxPollenForce;
	public float minPollenForce;
	private float pollenForce;
	private float pollenEjectionAngle;
	public float timeToEject;
	private float clockToEject;
	private bool spawnedAlready;
	public Vector3 spawnHere;
	public Vector3 shrinkSpeed;
	public bool isDying;
	
	
	// Use this for initialization
	void Start () {
		// Rules is looked up by the scene object name "FSM".
		FSM = GameObject.Find("FSM").GetComponent<Rules>();
		clockToEject = timeToEject;
		spawnedAlready = false;
	}
	void SpawnPollen(){
	// The integer overload of Random.Range excludes its maximum, so the count runs from
	// minPollenAmount to maxPollenAmount - 1.
	pollenAmount = Random.Range(minPollenAmount,maxPollenAmount);
	for(int i =0;i<pollenAmount;i++){
		pollenForce = Random.Range(minPollenForce, maxPollenForce);
		GameObject tempPollen = Instantiate(pollenPrefab, transform.position+spawnHere, Quaternion.identity) as GameObject;
		pollenEjectionAngle = Random.Range(0, Mathf.PI*2);
		// Launches each pollen in a random horizontal direction at a random speed.
		tempPollen.rigidbody.AddForce(Mathf.Cos(pollenEjectionAngle)*pollenForce, 0, Mathf.Sin(pollenEjectionAngle)*pollenForce, ForceMode.VelocityChange);
		}
	}
	// Update is called once per frame
	void Update () {
	if(!isDying){
	clockToEject-=Time.deltaTime;
	if(clockToEject<=0){
	if(!spawnedAlready){
	SpawnPollen();
	spawnedAlready = true;
	}
	howLongItsAroundForClock+=Time.deltaTime;
	if(howLongItsAroundForClock>=howLongItsAroundForTime){
	Die();
	}
	}
	}
	else{
	// shrinkSpeed needs negative components for the flower to shrink and reach the destroy check.
	transform.localScale+=shrinkSpeed*Time.deltaTime;
	if(transform.lossyScale.x<=0){
	Destroy(gameObject);
	}
	}
	}
	
	/// <summary>
	/// Setting isDying stops the timer branch, so OneDeadFlower is reported once.
	/// </summary>
	void Die(){
	FSM.OneDeadFlower();
	isDying = true;
	}
}

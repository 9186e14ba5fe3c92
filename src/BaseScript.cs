/*
 * A hive that grows as its own bee deposits honey into it, and names that hive the winner when it
 * fills. While the matching bee stays in the trigger, OnTriggerStay moves one unit from the bee's
 * honey bar every extractionRate seconds, reports the score to Rules and spawns particles. Update
 * then eases the model's scale toward a size derived from the stored amount.
 */
using UnityEngine;

public class BaseScript : MonoBehaviour {

	private int amountOfHoney;
	private int winAmount;
	public Rules FSM;
	private float extractionClock;
	public GameObject myBee;
	private int hiveId;
	public GameObject hiveModel;

	private float scaler;
	public float minSize;
	public float maxSize;
	private float scalerTarget;
	public float scaleSpeed;
	
	private float startUpGrowClock;
	public float startUpGrowTime;
	public float maxStartUpGrowSpeed;
	public float minStartUpGrowSpeed;
	private float startUpGrowSpeed;

	public GameObject honeyFlyParticles;
	public Color theColour;

	// Use this for initialization
	void Start () {
		// The random speed makes each hive end its start-up delay at a different time.
		startUpGrowSpeed = Random.Range(minStartUpGrowSpeed, maxStartUpGrowSpeed);
		hiveId = myBee.GetComponent<BeeScript>().myID;
		winAmount = FSM.howMuchIsNeededToWin;
		scaler = 0;
		hiveModel.transform.localScale = new Vector3(scaler, scaler, scaler);
	}
	
	// Update is called once per frame
	void Update () {
	if(startUpGrowClock>=startUpGrowTime){
		// The target grows with the filled fraction; e.g. 5 of 10 honey, maxSize 2 and minSize 0.5
		// give 0.5/2 + 0.5 = 0.75.
		scalerTarget = (float)amountOfHoney/winAmount / maxSize + minSize;
		// Closes a scaleSpeed fraction of the remaining gap each frame.
		scaler+=(scalerTarget-scaler)*scaleSpeed;
		hiveModel.transform.localScale = new Vector3(scaler,scaler,scaler);
		}
		else{
		startUpGrowClock+=Time.deltaTime*startUpGrowSpeed;
		}
	}		
	
	void OnTriggerStay(Collider other){
		// Only the bee whose ID matches this hive can deposit, and deposits stop once the win
		// amount is reached.
		if(other.tag=="Bee" && hiveId==other.GetComponent<BeeScript>().myID && amountOfHoney<winAmount){
			extractionClock+=Time.deltaTime;
			if(extractionClock>=FSM.extractionRate){
				if(other.GetComponent<BeeScript>().ReduceHoneyByOne()){
				amountOfHoney +=1;
				audio.Play();
				GameObject flyParticles = Instantiate(honeyFlyParticles, other.transform.position, Quaternion.identity) as GameObject;
				flyParticles.transform.LookAt(hiveModel.transform.position);
				
				flyParticles.particleSystem.startColor = theColour;
				FSM.SendScores(amountOfHoney,hiveId);
				if(amountOfHoney>=winAmount){
					FSM.Winner(hiveId);
					}
				}
			// Reset even when the bee had nothing to give, so the next attempt waits a full
			// interval.
			extractionClock = 0;
			}
		}
	}

}

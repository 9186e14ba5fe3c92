/*
 * Routes gamepad input to the bees once StartPlaying has been called. Each frame, players one and
 * two always receive their stick axes through Move, and a third does only when the list holds more
 * than two bees. Then each bee's trigger axis and punch button drive Shoot, CanShootAgain and
 * Punch.
 */
using UnityEngine;

public class ControllerSetter : MonoBehaviour {

	public BeeScript[] playerList;
	
	
	private Vector2 rightStickTemp;
	private Vector2 leftStickTemp;
	public string[] shootStrings;
	public string[] punchStrings;
	
	
	private bool playing;
	// Use this for initialization
	void Start () {
	}
	
	public void StartPlaying(){
	playing=true;
	}
	void Update () {
	if(playing){
	leftStickTemp = new Vector2 (Input.GetAxis("P1_LH"), Input.GetAxis("P1_LV"));
	rightStickTemp = new Vector2(Input.GetAxis("P1_RH"), Input.GetAxis("P1_RV"));
	playerList[0].Move(leftStickTemp, rightStickTemp);
	
	leftStickTemp = new Vector2 (Input.GetAxis("P2_LH"), Input.GetAxis("P2_LV"));
	rightStickTemp = new Vector2(Input.GetAxis("P2_RH"), Input.GetAxis("P2_RV"));
	playerList[1].Move(leftStickTemp, rightStickTemp);
	
	if(playerList.Length>2){
	leftStickTemp = new Vector2 (Input.GetAxis("P3_LH"), Input.GetAxis("P3_LV"));
	rightStickTemp = new Vector2(Input.GetAxis("P3_RH"), Input.GetAxis("P3_RV"));
	playerList[2].Move(leftStickTemp, rightStickTemp);
	}
	
	// shootStrings and punchStrings are read at each player index, so both need at least as many
	// entries as playerList.
	for(int i = 0; i<playerList.Length; i++){
	if(Input.GetAxis(shootStrings[i])<0){
	playerList[i].Shoot();
	}
	else if(Input.GetAxis(shootStrings[i])==0){
	playerList[i].CanShootAgain();
	}
	}
	for(int j = 0; j<playerList.Length; j++){
		if(Input.GetButtonDown(punchStrings[j])){
		playerList[j].Punch();
		}
		}
		}
		}
	
}

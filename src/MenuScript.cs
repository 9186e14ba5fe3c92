/*
 * A lobby where each start button marks a player ready. Three ready players load scene 1, and two
 * ready players with the third absent load scene 2 after start2PTime seconds.
 */
using UnityEngine;

public class MenuScript : MonoBehaviour {
	public GUITexture[] waiters;
	public Texture[] readyTextures;
	public string[] startStrings;
	public bool[] readyOrNot;
	public float start2PTime;
	private float start2PClock;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	for(int i=0; i<startStrings.Length; i++){
	if(Input.GetButtonDown(startStrings[i])){
	waiters[i].texture = readyTextures[i];
	readyOrNot[i]=true;
	// readyOrNot needs at least three entries, since indices 0 to 2 are read directly.
	if(readyOrNot[0] && readyOrNot[1] && readyOrNot[2]){
	Application.LoadLevel(1);
	}
	}
	}
	if(readyOrNot[0] && readyOrNot[1] && !readyOrNot[2]){
	start2PClock+=Time.deltaTime;
	if(start2PClock>=start2PTime){
	Application.LoadLevel(2);
	}
	}
	}
}

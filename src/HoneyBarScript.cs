/*
 * A stack of GUI chunks that shows honey as a number of units: the integer part fills whole chunks
 * and the fraction partly fills the next one. ChangeHoney applies a change, rejects any change
 * that would go below zero, clamps at totalChunks, and calls SetHoneyBar to set per-chunk target
 * heights and light overlay chunks. Update then eases each chunk's height toward its target.
 */
using UnityEngine;

public class HoneyBarScript : MonoBehaviour {
	public int totalChunks;
	public GameObject chunkPrefab;
	public GameObject overChunkPrefab;
	private Vector3 chunkPos;
	public Vector3 chunkPosStart;
	public Vector2 spacing;
	public GameObject[] chunks;
	public GameObject[] overChunks;
	public Texture unlit;
	public Texture lit;
	public float currentHoney;
	private float barheight;
	private Rect currentBarDimensions;
	private Rect filledBar;
	private Rect rectZero;
	private float honeyLastFrame;
	public float shrinkSpeed;
	private Rect[] sizeHolder;
	private float[] barTarget;
	public int miniscus;
	public enum barState{empty, normal, full}

	// Use this for initialization
	void Start () {
	chunks = new GameObject[totalChunks];
	overChunks = new GameObject[totalChunks];
	chunkPos = chunkPosStart;
	
	for(int i= 0; i<totalChunks;i++){
	
	// Chunks step down by spacing.y, and even indices shift right by spacing.x, which makes a
	// staggered column.
	chunkPos.y-=spacing.y;
	if(i%2==0){
	chunkPos.x = chunkPosStart.x+spacing.x;
	}
	else{
	chunkPos.x = chunkPosStart.x;
	}
	chunks[i] = Instantiate(chunkPrefab, chunkPos, Quaternion.identity) as GameObject;
	// The overlay sits one unit further along z, which puts it in front of its chunk.
	overChunks[i] = Instantiate(overChunkPrefab, chunkPos+new Vector3(0,0,1), Quaternion.identity) as GameObject;
	overChunks[i].guiTexture.texture = unlit;
	}
	
	barheight = chunks[0].guiTexture.pixelInset.height;
	currentBarDimensions = chunks[0].guiTexture.pixelInset;
	rectZero = currentBarDimensions;
	filledBar = currentBarDimensions;
	// Chunks start at zero height and grow toward their targets in Update.
	rectZero.height = 0;
	for(int i = 0;i<totalChunks;i++){
	chunks[i].guiTexture.pixelInset = rectZero;
	}
	
	currentBarDimensions.height=0;
	barTarget = new float[totalChunks];
	sizeHolder = new Rect[totalChunks];
	for(int i=0; i<barTarget.Length;i++){
	barTarget[i]=0;
	}
	
	

	}
	
	// Update is called once per frame
	void Update () {
	for(int i = 0; i<totalChunks; i++){
	sizeHolder[i] = chunks[i].guiTexture.pixelInset;

	// Closes a shrinkSpeed fraction of the gap each frame.
	sizeHolder[i].height -= (sizeHolder[i].height-barTarget[i])*shrinkSpeed;
	chunks[i].guiTexture.pixelInset = sizeHolder[i];
	chunks[i].guiTexture.border.top = 1;
	}
	if(currentHoney<1){
	overChunks[0].guiTexture.texture=unlit;
	}
	
	}
	
	public barState ChangeHoney(float f){
	currentHoney+=f;
		// A result below zero is undone and reported as empty, so callers can treat empty as "not
		// applied".
		if(currentHoney<0){
				currentHoney-=f;
				return barState.empty;
				}
		else if(currentHoney<totalChunks){
		SetHoneyBar();
		return barState.normal;
		}
		else{
		// Reaching or exceeding capacity clamps the value to totalChunks and reports full.
		currentHoney = totalChunks;
		SetHoneyBar();
		return barState.full;
		}
	}
	void SetHoneyBar(){
	// Sets the partial fill of the current chunk; e.g. barheight 20 and 2.25 honey give chunk 2 a
	// target of 5.
	currentBarDimensions.height = (currentHoney-Mathf.Floor(currentHoney))*barheight;
	
	if(currentHoney<totalChunks){
	barTarget[Mathf.FloorToInt(currentHoney)] = currentBarDimensions.height;
	}
	// Passing a whole unit upward fills and lights the chunk the previous level was in, and plays
	// a sound.
	if(currentHoney>=Mathf.Floor(honeyLastFrame)+1){
	barTarget[Mathf.FloorToInt(honeyLastFrame)] = filledBar.height;
	overChunks[Mathf.FloorToInt(honeyLastFrame)].guiTexture.texture = lit; 
	audio.Play();
	}
	// Dropping below a whole unit empties the chunk above the new level and unlights the chunk
	// the new level only partly fills.
	if(currentHoney<Mathf.Floor(honeyLastFrame)){
	// When the previous level was exactly full, its floor equals totalChunks and has no chunk, so
	// it is skipped.
	if(honeyLastFrame<totalChunks){
	barTarget[Mathf.FloorToInt(honeyLastFrame)] = rectZero.height;
	}
	overChunks[Mathf.FloorToInt(currentHoney)].guiTexture.texture=unlit; 
	}
	
	
	// Remembers this level so the next call can detect whole-unit crossings.
	honeyLastFrame = currentHoney;
	}
}

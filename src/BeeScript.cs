/*
 * A player-controlled bee: ControllerSetter feeds it stick input through Move and calls Shoot and
 * Punch, while fists, projectiles and pollen reach it through TakeAPunch, Stick and
 * OnTriggerEnter. Every honey change goes through the attached HoneyBarScript, whose returned
 * state decides whether a shot, pickup or deposit goes through. Update keeps the bee on its plane,
 * runs the shot cooldown and sticky slowdown timers, and throws a queued punch once the fist's
 * collider has switched itself off.
 */
using UnityEngine;

public class BeeScript : MonoBehaviour {

	private Vector3 tempPos;
	private Vector3 tempVel;
	public float normalSpeed;
	private float speed;
	public float speedWhenStraffing;
	
	public GameObject projectile;
	public Transform shootingSpot;
	private Vector3 rotationAmount;
	private GameObject tempProjectile;
	public float shootForce;
	private Vector3 shootVector;
	public float betweenShotsTime;
	private float betweenShotsClock;
	private bool canItShootAgainYet;
	
	public float stickDrag;
	public float stickTime;
	private float stickClock;
	private bool isStuck;
	public float unstickSpeedOnInput;
	
	public GameObject myFist;
	public float pollenLostOnPunch;
	public float costOfShooting;
	public int myID;
	
	public HoneyBarScript myHoneyBar;
	
	private Vector3 tempScale;
	public Vector3 squashAmount; 
	private Vector3 squashTarget; 
	public float squashSpeed;
	private Vector3 beeSize; 
	
	public float maxPollenForce;
	public float minPollenForce;
	private float pollenForce;
	private float pollenEjectionAngle;
	public GameObject pollenPrefab;
	public float pollenSpawnThisFarAwayFromPlayer;
	
	private Vector3 postLastFrame;
	
	public Animator animator;
	private int punchNumber;
	public bool punchNext;
	public SkinnedMeshRenderer messMesh;

	// Use this for initialization
	void Start () {
		beeSize = transform.localScale;
		postLastFrame = transform.position;
		rotationAmount.y = transform.localEulerAngles.y;
	}
	
	// Update is called once per frame
	void Update () {
	// A changed position with zero velocity means the bee was displaced without physics motion, so
	// it is put back where it was.
	if(postLastFrame!=transform.position && rigidbody.velocity==Vector3.zero){
	transform.position = postLastFrame;
	}
	if(rigidbody.velocity!=Vector3.zero){
	animator.SetBool("Flying", true);
	}
	else{
	animator.SetBool("Flying", false);
	}
	// The fist disables its own collider when its strike time ends; at that point a queued punch
	// is thrown, otherwise the combo counter resets.
	if(myFist.collider.enabled==false){
	if(punchNext){
	punchNext = false;
	Punch();
	}
	else{
	punchNumber =0;
	animator.SetInteger("PunchNumber", punchNumber);
	}
	}
	
	//height
	Vector3 tempPos = transform.position;
	// Pins the bee to a fixed height every frame.
	tempPos.y=0.5f;
	transform.position = tempPos;
	
		if(!canItShootAgainYet){
			betweenShotsClock+=Time.deltaTime;
			if(betweenShotsClock>=betweenShotsTime){
			canItShootAgainYet = true;
			animator.SetBool("ThrowingPollen", false);
			betweenShotsClock = 0;
			}
		}
		if(isStuck){
			stickClock-=Time.deltaTime;
			if(stickClock<=0){
			isStuck = false;
			rigidbody.drag = 0;
			animator.SetBool("Caught", false);
			animator.SetBool("Struggleing", false);
			messMesh.renderer.enabled = false;
			}
			else{
			// Drag fades linearly as the stick timer runs out; e.g. stickDrag 10, stickTime 2 and
			// 1 second left give drag 5.
			rigidbody.drag = stickDrag*stickClock/stickTime;
			}
		}
		postLastFrame = transform.position;
	}
	
	
	public void CanShootAgain(){
	canItShootAgainYet = true;
	betweenShotsClock = 0;
	}
	/// <summary>
	/// Receives the thrower's ID from a projectile; a hit from its own projectile only applies the
	/// negated shot cost, reversing the change Shoot made.
	/// </summary>
	void Stick(int isThisMe){
	if(myID!=isThisMe){
	stickClock=stickTime;
	rigidbody.drag = stickDrag;
	isStuck = true;
	messMesh.renderer.enabled = true;
	animator.SetBool("Caught", true);
	}
	else{
	myHoneyBar.ChangeHoney(-costOfShooting);
	}
	}
	public void Shoot(){
	// The honey cost is charged inside the condition; an empty result leaves the bar unchanged and
	// no shot is fired.
	if(canItShootAgainYet && myHoneyBar.ChangeHoney(costOfShooting)!=HoneyBarScript.barState.empty){
		tempProjectile = Instantiate(projectile, shootingSpot.position, transform.rotation) as GameObject;
		// Direction comes from the facing angle: at 0 degrees x = -cos(-90°) = 0 and z = sin(-90°)
		// = -1, so the shot travels along -z at shootForce.
		shootVector.x = -Mathf.Cos(rotationAmount.y*(Mathf.PI/180)-Mathf.PI/2)*shootForce;
		shootVector.z = Mathf.Sin(rotationAmount.y*(Mathf.PI/180)-Mathf.PI/2)*shootForce;
		// Bee velocity is added only on axes where it points the same way as the shot, so moving
		// forward speeds the shot but moving backward never slows it.
		if(rigidbody.velocity.x>0 && shootVector.x>0 || rigidbody.velocity.x<0 && shootVector.x<0){
		shootVector.x+=rigidbody.velocity.x;
		}
		if(rigidbody.velocity.z>0 && shootVector.z>0 || rigidbody.velocity.z<0 && shootVector.z<0){
		shootVector.z+=rigidbody.velocity.z;
		}
		tempProjectile.rigidbody.AddForce(shootVector, ForceMode.Impulse);
		tempProjectile.SendMessage("DoNotHurtMeSon", myID);
		canItShootAgainYet=false;
		animator.SetBool("ThrowingPollen", true);
		}
	}
	public void Move(Vector2 leftStick, Vector2 rightStick){
	float tempJoystickRotation = Mathf.Atan2(leftStick.y, leftStick.x);
	tempVel = rigidbody.velocity;
	float x;
	float y;
	float tempJoystickDistanceHalf;
	
	// Projects the stick direction onto the edge of the unit square, and the ratio below maps the
	// square input range onto 0..1; e.g. stick (1,1) gives edge point (1,1), both lengths √2,
	// ratio 1, while (0.5,0) gives edge (1,0) and ratio 0.5.
	if(Mathf.Abs(leftStick.x)>=Mathf.Abs(leftStick.y) && leftStick.x !=0){
	x=MakeItNegOrPosOneOrZero(leftStick.x);
	y=Mathf.Tan(tempJoystickRotation)*x;
	}
	else if(Mathf.Abs(leftStick.x)<Mathf.Abs(leftStick.y) && leftStick.y !=0){
	y=MakeItNegOrPosOneOrZero(leftStick.y);
	x = y/Mathf.Tan(tempJoystickRotation);
	}
	else{
	x = 0;
	y = 0;
	}
	tempJoystickDistanceHalf = Vector2.Distance(Vector2.zero, new Vector2(x,y));
	float tempJoystickDistance = Vector2.Distance(Vector2.zero,new Vector2(leftStick.x,  leftStick.y));
	if(tempJoystickDistanceHalf!=0){
	tempJoystickDistance/=tempJoystickDistanceHalf;
	}
	else{
	tempJoystickDistance=0;
	}
	// Uses the speed set by the previous call, since speed is only assigned further down.
	tempVel.x=Mathf.Cos(tempJoystickRotation)*speed*tempJoystickDistance;
	tempVel.z=Mathf.Sin(tempJoystickRotation)*speed*tempJoystickDistance;
	rigidbody.velocity = tempVel;
	float speedMultipier;
	speedMultipier=rigidbody.velocity.magnitude/speed;
	// Without right-stick input the bee faces where it moves at normal speed; with it the bee
	// faces the right stick at strafing speed and no squash is applied.
	if(rightStick.x ==0 && rightStick.y==0){
	if(leftStick.x !=0 || leftStick.y !=0){
		rotationAmount.y = Mathf.Atan2(-leftStick.y,leftStick.x)*180/Mathf.PI+90;
		speed = normalSpeed;
		// Above 1 unit of speed the bee stretches along z and thins along x and y in proportion to
		// speed over top speed, each clamped between its rest size and squashAmount.
		if(rigidbody.velocity.magnitude>1){
			squashTarget.z=squashAmount.z*speedMultipier;
			squashTarget.x=squashAmount.x/speedMultipier;
			squashTarget.y=squashAmount.y/speedMultipier;
			squashTarget.z = Mathf.Clamp(squashTarget.z, beeSize.z, squashAmount.z);
			squashTarget.x = Mathf.Clamp(squashTarget.x, squashAmount.x, beeSize.x);
			squashTarget.y = Mathf.Clamp(squashTarget.y, squashAmount.y, beeSize.y);
		}
		}
		else{
		squashTarget = beeSize;
			}
	}
	else{
	rotationAmount.y = Mathf.Atan2(rightStick.y,rightStick.x)*180/Mathf.PI+90;
	speed = speedWhenStraffing;
	squashTarget = beeSize;
	}
	
	
	

	
	tempScale = transform.localScale;
	
	// Moves the scale a squashSpeed fraction toward the target on each call.
	tempScale.x += (squashTarget.x-tempScale.x)*squashSpeed;
	tempScale.y += (squashTarget.y-tempScale.y)*squashSpeed;
	tempScale.z += (squashTarget.z-tempScale.z)*squashSpeed;
	
	
	transform.localScale = tempScale;
	// Resetting before Rotate makes rotationAmount an absolute facing instead of adding to the
	// previous one.
	transform.localRotation = Quaternion.identity;
	transform.Rotate(rotationAmount);
	}
	float MakeItNegOrPosOneOrZero(float f){
	if(f<0){
	f= -1;
	}
	else if(f>0){
	f=1;
	}
	else{
	
	f=0;
	}
	return f;
	}
	void OnTriggerEnter(Collider other){
		if(other.tag=="Pollen"){
			// Pollen that tops the bar up to full is left in the world, while the bar itself is
			// clamped at its maximum.
			if(myHoneyBar.ChangeHoney(other.GetComponent<PollenScript>().pollenValue)!=HoneyBarScript.barState.full){
			Destroy(other.gameObject);
			}
		}
	}
	public bool ReduceHoneyByOne(){
	// An empty result means the bar held less than one unit, and ChangeHoney has already undone
	// the subtraction.
	if(myHoneyBar.ChangeHoney(-1)!=HoneyBarScript.barState.empty){
	return true;
	}
	else{
	return false;
	}
	}
	
	public bool CheckIfFull(){
	if(myHoneyBar.currentHoney<myHoneyBar.totalChunks){
	return false;
	}
	else{
	return true;
	}
	}
	/// <summary>
	/// Input while stuck shortens the stick time; otherwise it starts a strike cycling punchNumber
	/// 1, 2, 3, 1, or queues one if the fist is still active.
	/// </summary>
	public void Punch(){
	if(isStuck){
	stickClock-=unstickSpeedOnInput;
	animator.SetBool("Struggleing", true);
	}
	else if(myFist.collider.enabled==false){
		myFist.collider.enabled = true;
		punchNumber +=1;
		if(punchNumber>3){
		punchNumber = 1;
		}
		animator.SetInteger("PunchNumber", punchNumber);	
	}
	else{
	punchNext = true;
	}
	}
	public void TakeAPunch(float damage){
	float tempHoneyChange;
	// If the hit would drain the bar past zero, only the honey left is taken.
	if(myHoneyBar.ChangeHoney(damage)!=HoneyBarScript.barState.empty){
	tempHoneyChange=damage;
	}
	else{
	tempHoneyChange=-myHoneyBar.currentHoney;
	myHoneyBar.ChangeHoney(tempHoneyChange);
	}
		if(tempHoneyChange!=0){
		// One pollen drops per pollenValue lost, truncated; e.g. losing 3 with pollenValue 1 drops
		// 3. A positive change gives a negative count, so no pollen spawns.
		int tempPollenAmount = -(int)(tempHoneyChange/pollenPrefab.GetComponent<PollenScript>().pollenValue);
		print(tempPollenAmount);
		for(int i=0; i<tempPollenAmount;i++){
		pollenForce = Random.Range(minPollenForce, maxPollenForce);
		pollenEjectionAngle = Random.Range(0, Mathf.PI*2);
		// Each pollen is placed outward from the bee along its launch vector scaled by
		// pollenSpawnThisFarAwayFromPlayer, then launched along that vector.
		Vector3 relativePos = new Vector3(Mathf.Cos(pollenEjectionAngle)*pollenForce,0,Mathf.Sin(pollenEjectionAngle)*pollenForce);
		Vector3 playerToPollen = relativePos*pollenSpawnThisFarAwayFromPlayer;
		GameObject tempPollen = Instantiate(pollenPrefab, transform.position+playerToPollen, Quaternion.identity) as GameObject;
		tempPollen.rigidbody.AddForce(relativePos, ForceMode.VelocityChange);
		// Dropped pollen is marked so that pickup zones don't pull it toward a bee.
		tempPollen.GetComponent<PollenScript>().DontFollow();
		}
		
		}
	}
	
	
	
	}

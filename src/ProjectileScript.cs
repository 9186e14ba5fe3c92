/*
 * A thrown projectile that animates through four quadrants of its texture. On hitting a bee it
 * sends Stick with the thrower's ID and destroys itself; hitting the ground or another projectile
 * also destroys it.
 */
using UnityEngine;

public class ProjectileScript : MonoBehaviour {
private int papa;
public float frameSpeed;
private float frameClock;
private Vector2 offseter;
private int frame;

	// Use this for initialization
	void Start () {
	frame=0;
	}
	
	// Update is called once per frame
	void Update () {
	frameClock+=Time.deltaTime*frameSpeed;

	// Each whole tick advances one frame: offsets cycle (0,0), (0.5,0), (0,0.5), (0.5,0.5), and
	// frame 4 wraps to 0.
	if(frameClock>=1){
	frameClock=0;
	frame+=1;
	if(frame==1){
	offseter=new Vector2(0,0);
	}
	else if(frame==2){
	offseter=new Vector2(0.5f,0);
	}
	else if(frame==3){
	offseter=new Vector2(0,0.5f);
	}
	else if(frame==4){
	offseter=new Vector2(0.5f,0.5f);
	frame=0;
	

	
	}
		renderer.material.mainTextureOffset = offseter;

	}

	}
	void OnCollisionEnter(Collision collision){
	if(collision.collider.tag=="Bee"){
	collision.collider.SendMessage("Stick", papa);
	Destroy(gameObject);
	}
	else if(collision.collider.tag == "Ground" || collision.collider.tag == "Projectile"){
	Destroy(gameObject);
	}
	}
	/// <summary>
	/// BeeScript.Shoot calls this right after spawning the projectile, to store the thrower's ID.
	/// </summary>
	void DoNotHurtMeSon(int fatherIShallNotHurtYou){
	papa = fatherIShallNotHurtYou;
	transform.Rotate(270, 180, 0);
	
	}
}

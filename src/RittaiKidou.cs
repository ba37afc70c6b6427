/*
 * Simulates a grappling wire built from two bodies: wireA, tied to the player by a SpringJoint,
 * and wireB, the projectile. Start calls init and then loops every 0.01 s. It keeps the player,
 * wireA and wireB in step, fires wireB once hassya is set, and on impact shortens the spring and
 * pushes wireA so the camera and player follow it. It also reels wireB back on jump and recovers
 * it near the player. The flags set in OnCollisionEnter and by jump are cleared together in
 * wireBkaisyuu, which returns the whole cycle to idle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RittaiKidou : MonoBehaviour 
{
	private GameObject wireA;
	private GameObject wireB;
	private GameObject player;
	private Transform playerPos;
	private Transform wireAPos;
	private Transform wireBPos;
	private GameObject target;
	private bool syoutotu;
	private ConChara2 CC2chash;
	/// <summary>
	/// Doubled at each use, so wireB counts as recovered within 4 units of the player.
	/// </summary>
	private int kaisyuuEria = 2;
	/// <summary>
	/// Return speed of wireB in units per second, scaled by Time.deltaTime in wireReturn.
	/// </summary>
	private int wireBspeed = 30;
	/// <summary>
	/// The initializer is replaced by fixStatus from the saved wire level.
	/// </summary>
	public int wireBForth = 2000;
	/// <summary>
	/// Set true to fire; wireBshotFlg limits each shot to one wireBshot call, and wireBkaisyuu
	/// clears both.
	/// </summary>
	public bool hassya;
	private bool wireBshotFlg;
	private bool wireBreturnFlg;
	private bool wireActionAFlg;
	private FollowTransform followTransformChash;
	/// <summary>
	/// True from wireB's impact until recovery; while set, the player is placed on wireA every
	/// pass.
	/// </summary>
	public bool wireActionFlg;
	public float playerPosCon = 0.7f;
	private bool hitTitanFlg;
	private Transform tmpTitanPos;
	private int maxLength;
	public AudioSource se_rittai;
	public AudioSource se_return;
	
	public virtual IEnumerator Start(){
		init ();
		while( true ){
			// When idle, whichever object is still is moved to the other: if wireA is nearly at
			// rest, the wires snap to the player, otherwise the player rides wireA. When holdMeflg
			// is set, both wires snap to the player.
			if(!CC2chash.holdMeflg){
				if(!hassya){
					if(wireA.rigidbody.velocity.magnitude <= 1)wireAPos.position = wireBPos.position = playerPos.position;
					else wireBPos.position = playerPos.position = wireAPos.position;
				}else{
					if(!wireActionFlg){
						if(wireA.rigidbody.velocity.magnitude <= 1)wireAPos.position = playerPos.position;
						else playerPos.position = wireAPos.position;
						
					}else{
						playerPos.position = wireAPos.position;
					}
				}
			}
		else wireAPos.position = wireBPos.position = playerPos.position;
				if(hassya && !wireBshotFlg){
						if(!audio.isPlaying)se_rittai.Play();
						wireBshot();}
				if(syoutotu){
					wireActionFlg = true;
					if(!audio.isPlaying)se_return.Play();
					// The first impact pass fully sets up the pull, and later passes only reapply
					// a smaller force of 300 until recovery resets wireActionAFlg.
					if(!wireActionAFlg){
						wireActionAFlg = true;
						((SpringJoint)wireA.GetComponent(typeof(SpringJoint))).maxDistance = 1;
						// Zeroes the local rotation's quaternion x, y and z in turn before
						// wireDirectionCon aims wireA at wireB.
						Quaternion localRot = wireAPos.localRotation;
						localRot.x = 0;
						wireAPos.localRotation = localRot;
						localRot = wireAPos.localRotation;
						localRot.y = 0;
						wireAPos.localRotation = localRot;
						localRot = wireAPos.localRotation;
						localRot.z = 0;
						wireAPos.localRotation = localRot;
						wireDirectionCon(wireAPos, wireB);
						wireA.rigidbody.isKinematic = false;
					wireA.rigidbody.AddRelativeForce(new Vector3(0, 500, 0));
					changeFollowTarget(wireAPos);
					yield return new WaitForSeconds (0.01f);
					}else{
						wireA.rigidbody.isKinematic = false;
						((SpringJoint)wireA.GetComponent(typeof(SpringJoint))).maxDistance = 1;
						yield return new WaitForSeconds (0.01f);
						wireA.rigidbody.AddRelativeForce(new Vector3(0, 300, 0));
						changeFollowTarget(wireAPos);
					}
					
					}
				// After a titan hit, wireB is pinned to that titan's transform until a return
				// starts.
				if(hitTitanFlg && !wireBreturnFlg)wireBPos.position = tmpTitanPos.position;
				if(CC2chash.btJump && hassya)wireBreturnFlg = true;
				if(wireBreturnFlg)wireReturn();
				// After impact, recovery happens as soon as the player has been pulled within 4
				// units of wireB.
				if(syoutotu && isWireBkaisyuu(kaisyuuEria*2))wireBkaisyuu();
				playerEria();
			// A nearly stopped wireA is made kinematic and the camera goes back to following the
			// player.
			if(wireA.rigidbody.velocity.magnitude <= 1){
				wireA.rigidbody.isKinematic = true;
				changeFollowTarget(playerPos);
			}
			yield return new WaitForSeconds (0.01f);
		}
	}
	
	public virtual void Update(){
	
	}
	
	public virtual void LateUpdate(){
	}
	
	public virtual void OnCollisionEnter( Collision col ){
		// Ground, the four WallInCube walls and any contact while not fired are ignored; any other
		// hit freezes wireB and flags the impact.
		if(col.gameObject.name != "Ground" && !WallName(col.gameObject.name) && hassya){
			wireB.rigidbody.isKinematic = true;
			syoutotu = true;
			if(col.gameObject.tag == "TitanBody" || col.gameObject.layer == 12){
				hitTitanFlg = true;
				tmpTitanPos = col.gameObject.transform;
			}
		}
	}
	
	public virtual void init(){
		wireA = GameObject.Find("WireA");
		wireB = GameObject.Find("WireB");
		target = GameObject.Find("target");
		player = GameObject.FindGameObjectWithTag("Player");
		CC2chash =  (ConChara2)GameObject.FindGameObjectWithTag( "MainCamera" ).GetComponent( "ConChara2" );
		followTransformChash = (FollowTransform)GameObject.Find("CameraPivot").GetComponent("FollowTransform");
		playerPos = player.transform;
		wireAPos = wireA.transform;
		wireBPos = wireB.transform;
		fixStatus();
	}
	
	public virtual void wireDirectionCon(Transform m_obj, GameObject m_target){
		// Keeps only the yaw toward the target by zeroing the rotation quaternion's x and z
		// components after LookAt.
		m_obj.LookAt(m_target.transform);
		Quaternion rot = m_obj.rotation;
		rot.x = 0;
		m_obj.rotation = rot;
		rot = m_obj.rotation;
		rot.z = 0;
		m_obj.rotation = rot;
	}
	
	public virtual void wireBshot(){
		wireBshotFlg = true;
		wireDirectionCon(wireBPos, target);
		wireB.rigidbody.isKinematic = false;
		// Launches along wireB's local axes, with 200 up and wireBForth forward, so a higher wire
		// level shoots harder.
		wireB.rigidbody.AddRelativeForce(new Vector3(0, 200, wireBForth));
	}
	
	public virtual bool isWireBkaisyuu(int m_eria){
		// Inclusive test, where a distance exactly equal to m_eria counts as recovered.
		return Vector3.Distance(wireBPos.position, playerPos.position) > m_eria ? false : true;
	}
	
	public virtual void wireBkaisyuu(){
		wireB.rigidbody.isKinematic = true;
		syoutotu = false;
		hassya = false;
		wireBshotFlg = false;
		wireB.collider.isTrigger = false;
		wireBreturnFlg = false;
		wireActionFlg = false;
		((SpringJoint)wireA.GetComponent(typeof(SpringJoint))).maxDistance = maxLength;
		if(wireA.rigidbody.velocity.magnitude <= 1)wireA.rigidbody.isKinematic = true;
		wireActionAFlg = false;
		CC2chash.btJump = false;
		hitTitanFlg = false;
	}
	
	/// <summary>
	/// Turning to the player and then 180° makes forward point away, so subtracting forward moves
	/// wireB toward the player; as a trigger it passes through obstacles on the way.
	/// </summary>
	public virtual void wireReturn(){
		wireB.collider.isTrigger = true;
		wireB.rigidbody.isKinematic = true;
		wireBPos.LookAt(player.transform);
		wireBPos.Rotate(new Vector3(0, 180, 0));
		wireBPos.position = wireBPos.position - wireBPos.forward * wireBspeed * Time.deltaTime;
		if(isWireBkaisyuu(kaisyuuEria*2)){
			wireBkaisyuu();
			wireActionAFlg = false;
		}
			}
	
	/// <summary>
	/// After m_limit seconds this forces a return on the next pass of Start.
	/// </summary>
	public virtual IEnumerator wireTimeLimit(int m_limit){
		yield return new WaitForSeconds (m_limit);
		wireBreturnFlg = true;
	}
	
	public virtual void changeFollowTarget(Transform m_trs){
		followTransformChash.targetTransform = m_trs;
	}
	
	public virtual bool WallName(string m_name){
		return m_name == "WallInCubeB" || m_name == "WallInCubeF" || m_name == "WallInCubeR" || m_name == "WallInCubeL";
	}
	
	public virtual void playerEria(){
		Vector3 pos;
		// Clamps the player to y ≥ -1.5, z in [-103, 300] and x in [-200, 200]; for example, x =
		// 250 becomes 200.
		if(playerPos.position.y < -1.5f){
			pos = playerPos.position;
			pos.y = -1.5f;
			playerPos.position = pos;
		}
		if(playerPos.position.z < -103){
			pos = playerPos.position;
			pos.z = -103;
			playerPos.position = pos;
		}
		else if(playerPos.position.z > 300){
			pos = playerPos.position;
			pos.z = 300;
			playerPos.position = pos;
		}
		if(playerPos.position.x < -200){
			pos = playerPos.position;
			pos.x = -200;
			playerPos.position = pos;
		}
		else if(playerPos.position.x > 200){
			pos = playerPos.position;
			pos.x = 200;
			playerPos.position = pos;
		}
	}
	
	public virtual void fixStatus(){
		// The level defaults to 1, giving length 30 and force 2000; for example, level 3 gives 36
		// and 2200.
		maxLength = 30 + (PlayerPrefs.GetInt("lvWire", 1) - 1) * 3;
		wireBForth = 2000 + (PlayerPrefs.GetInt("lvWire", 1) - 1) * 100;
		((SpringJoint)wireA.GetComponent(typeof(SpringJoint))).maxDistance = maxLength;
	}
}

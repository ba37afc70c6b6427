/*
 * Drives a two-wire grappling movement system from touch input: the left half of the screen
 * controls the left wire and the right half the right wire, each going through shoot, reel-in and
 * return phases. Start caches scene objects and then runs a coroutine loop every 0.01 s that reads
 * touches, applies launch forces, returns wires and clamps positions. The player is moved by
 * copying positions between the player and the La/Ra bodies, in LateUpdate through moveRittai. The
 * flags shared between these methods, such as wireLbShot, wireLbHit, wireLbReturn and wireLaMove,
 * record each wire's phase. A gas counter on ConChara2 limits how many shots and boosts can be
 * made.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RittaiKidou2 : MonoBehaviour
{

	private Transform wireLaPos;
	private Transform wireLbPos;
	private Transform wireRaPos;
	private Transform wireRbPos;
	private Transform playerPos;
	
	public GameObject wireLa;
	private GameObject wireLb;
	private GameObject wireRa;
	private GameObject wireRb;
	
	/// <summary>
	/// Per-side wire phase. Shot means the tip has been fired. Hit and Return are read here and are
	/// cleared together with Shot when WireLKaisyuu collects the tip.
	/// </summary>
	public bool wireLbShot;
	public bool wireRbShot;
	public bool wireLbHit;
	public bool wireRbHit;
	
	public bool wireLbReturn;
	public bool wireRbReturn;
	/// <summary>
	/// True while that side's spring joint is pulling; while either flag is set, moveRittai pins
	/// the player to La.
	/// </summary>
	public bool wireLaMove;
	public bool wireRaMove;
	
	private Transform obj;
	private Transform objL;
	private Ray ray;
	private RaycastHit hit;
	
	private Camera myCamera;
	private Camera wireEriaCamera;
	
	private int layer;
	private int wireLayer;
	
	/// <summary>
	/// Distance in units within which a returning tip counts as collected.
	/// </summary>
	private int kaisyuuEria = 2;
	
	private SpringJoint wireLaSJ;
	private SpringJoint wireRaSJ;
	
	/// <summary>
	/// Return speed in units per second; a tip 50 units away comes back in about 0.5 s.
	/// </summary>
	private int wireRspeed = 100;
	
	private bool oneTopFlg;
	
	private bool wireLbForce;
	private bool wireRbForce;
	
	/// <summary>
	/// Speed limit for La: at or below this speed while grounded, physics flight ends.
	/// </summary>
	private int mag = 10;
	
	private CameraRelativeControl CRCchash;
	
	private FollowTransform followTransformChash;
	
	private int springPower = 1;
	
	private ConChara2 CC2chash;
	
	private GameObject smoke;
	
	/// <summary>
	/// gussDown collects gussHose per second of boosting; each whole unit costs one gas.
	/// </summary>
	private float gussDown;
	private float gussHose = 1.4f;
	
	private int wirePower = 3000;
	
	private int gasPower = 50;
	
	public AudioSource se_hassya = null;
	public AudioSource se_move = null;
	public AudioSource se_gasgire = null;
	
	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		// init must run first, because initWireStatus and charaParam use the references it caches.
		init();
		
		initWireStatus(wireLb,wireLaSJ);
		initWireStatus(wireRb,wireRaSJ);
		charaParam ();
		
		if(PlayerPrefs.GetInt("wireColor") == 1){wireLmaterialChange ();}

		// Each pass is one 0.01 s tick. In titan mode touches are ignored and only the player's
		// position is clamped.
		while(true){
			if(!CC2chash.titanFlg){
				int count = Input.touchCount;
                for (int i = 0; i < count; ++i)
                {
					
                    Touch touch = Input.GetTouch(i);
					
					// Touches on the left half of the screen drive the L wire, and the rest drive
					// the R wire.
					if(touch.position.x < Screen.width/2){
						// Fire phase, which needs gas and a touch outside the blocked area. It
						// aims at the raycast hit point, unfreezes the tip, lifts the length limit
						// and queues the launch force.
						if(!wireLbShot && wireEria (touch.position) && CC2chash.guss > 0){
								hyoujunL (touch.position,true);
								wireLbShot = true;
								wireLb.rigidbody.isKinematic = false;
								wireLbPos.LookAt(objL.transform);
								wireLaSJ.maxDistance = Mathf.Infinity;
								wireLbForce = true;
								CC2chash.guss -= 1;
								playSe(se_hassya);
						}else if(wireLbShot && wireEria (touch.position) && wireLbHit && !wireLaMove){
							wireLaMove = true;
							wireLaSJ.damper = 2;
							wireLaSJ.spring = springPower;
							wireLaSJ.maxDistance = 1;
							wireKinematic (false);
							changeFollowTarget(wireLaPos);
							wireLa.rigidbody.AddForce(new Vector3(0,500,0));
							smoke.active = true;
							playSe(se_move);
						}else if(wireEria (touch.position) && CC2chash.guss <= 0 && !wireLaMove && !wireRaMove && !audio.isPlaying)
						{
							playSe(se_gasgire);
						}
						
						
					}else{
						if(!wireRbShot && wireEria (touch.position) && CC2chash.guss > 0){
								hyoujunL (touch.position,false);
								wireRbShot = true;
								wireRb.rigidbody.isKinematic = false;
								wireRbPos.LookAt(obj.transform);
								wireRaSJ.maxDistance = Mathf.Infinity;
								wireRbForce = true;
								CC2chash.guss -= 1;
								playSe(se_hassya);
						}else if(wireRbShot&& wireEria (touch.position) && wireRbHit && !wireRaMove){
							wireRaMove = true;
							wireRaSJ.damper = 2;
							wireRaSJ.spring = springPower;
							wireRaSJ.maxDistance = 1;
							wireKinematic (false);
							changeFollowTarget(wireLaPos);
							wireRa.rigidbody.AddForce(new Vector3(0,500,0));
							smoke.active = true;
							playSe(se_move);
						}else if(wireEria (touch.position) && CC2chash.guss <= 0 && !wireLaMove && !wireRaMove && !audio.isPlaying)
						{
							playSe(se_gasgire);
						}
					}
					
					
				
				}
				
				// The spring stiffens by 10 per second until it reaches 20; starting from
				// springPower 1, that takes about 1.9 s.
				if(wireRaMove && wireRaSJ.spring <20){wireRaSJ.spring +=10 * Time.deltaTime;}
				if(wireLaMove && wireLaSJ.spring <20){wireLaSJ.spring +=10 * Time.deltaTime;}
				
				// The tip is pushed along its local z axis, which LookAt aimed at the target, one
				// wait after it was made non-kinematic.
				if(wireLbForce){
					wireLbForce = false;
					yield return new WaitForSeconds(0.01f);
					wireLb.rigidbody.AddRelativeForce(new Vector3(0,0,wirePower));
				}
				if(wireRbForce){
					wireRbForce = false;
					yield return new WaitForSeconds(0.01f);
					wireRb.rigidbody.AddRelativeForce(new Vector3(0,0,wirePower));
				}
					wireReturn (wireLbReturn,wireLb,wireLbPos,true,wireLbShot);
					wireReturn (wireRbReturn,wireRb,wireRbPos,false,wireRbShot);
					
				// Area bounds are applied only while La is moving under physics.
				if(!wireLa.rigidbody.isKinematic){
					eriaFix();
				}
					checkGameEnd ();
					// Falling below y -100 ends the stage. Online play returns to the title;
					// otherwise stage 999 is stored and outStage is loaded.
					if(playerPos.position.y < -100){
						
						if(isOnline ()){
							Application.LoadLevel ("title");
						}else{
							PlayerPrefs.SetInt("currentStage",999);
							Application.LoadLevel ("outStage");
						}
						
					}
					
			}else{
				titanEriaFix();
			}
			
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	
	}
	
	/// <summary>
	/// moveRittai runs after the physics and the coroutine have moved things, so the final
	/// positions are synced once per frame.
	/// </summary>
	public virtual void LateUpdate (){
		moveRittai ();
		uprBoost ();
		
	}
	
	public virtual void init(){
		playerPos = GameObject.FindGameObjectWithTag("Player").transform;
		wireLa = GameObject.Find("La");
		wireLb = GameObject.Find("Lb");
		wireRa = GameObject.Find("Ra");
		wireRb = GameObject.Find("Rb");
		
		wireLaPos = wireLa.transform;
		wireLbPos = wireLb.transform;
		wireRaPos = wireRa.transform;
		wireRbPos = wireRb.transform;
		
		wireLaSJ = (SpringJoint)wireLa.GetComponent(typeof(SpringJoint));
		wireRaSJ = (SpringJoint)wireRa.GetComponent(typeof(SpringJoint));
		CRCchash = (CameraRelativeControl)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(CameraRelativeControl));
		
		followTransformChash = (FollowTransform)GameObject.Find("CameraPivot").GetComponent("FollowTransform");
		
		CC2chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2");
		
		smoke = GameObject.Find("SmokeRittai");
		smoke.active = false;
		
		// With lvGas 10, gasPower is 50+20=70. Totals of 150 or more, such as lvGas 50, are set to
		// 100.
		gasPower += PlayerPrefs.GetInt("lvGas", 1) * 2;
		if(gasPower > 149){gasPower = 100;}
		
		obj = GameObject.Find("hyoujunR").transform;
		objL = GameObject.Find("hyoujunL").transform;
		myCamera = GameObject.Find("Camera").camera;
		wireEriaCamera = GameObject.Find("WireEriaCamera").camera;
		
		// layer starts at 0, so the mask is every layer except 1, 2, 4, 8, 9, 10 and 11; wireLayer
		// selects layer 4 only.
		layer = ~(layer | 2 | 4 | 16 | 256 | 512 | 1024 | 2048);
		wireLayer = 16;
		
		// The playSe calls use this added source.
		this.gameObject.AddComponent( typeof(AudioSource) );
	}
	
	/// <summary>
	/// Puts a wire back at rest: solid collider, kinematic body and no length limit on the joint.
	/// </summary>
	public virtual void initWireStatus(GameObject m_obj,SpringJoint m_sj){
		m_obj.collider.isTrigger = false;
		m_obj.rigidbody.isKinematic = true;
		m_sj.maxDistance = Mathf.Infinity;
	}
	
	/// <summary>
	/// Decides which object leads. During flight or reel-in the player copies La; otherwise La and
	/// Ra copy the player. Tips that have not been fired stay at the player.
	/// </summary>
	public virtual void moveRittai(){
		
		if(!wireLaMove && !wireRaMove){
			if(!wireLa.rigidbody.isKinematic){
				// A slow, grounded landing switches back to kinematic following and points the
				// camera at the player.
				if(wireLa.rigidbody.velocity.magnitude <=mag && CRCchash.character.isGrounded && !wireLaMove && !wireRaMove){
					wireKinematic (true);
					changeFollowTarget(playerPos);
					smoke.active = false;
				}
				playerPos.position = wireRaPos.position = wireLaPos.position;
			}else{
				
				wireLaPos.position = wireRaPos.position = playerPos.position;
				// For charaState 4 or 5, La and Ra sit 0.25 above the player.
				if(CC2chash.charaState == 4 || CC2chash.charaState == 5){
					float z = playerPos.position.y + 0.25f;
					Vector3 rtr = wireRaPos.position; rtr.y = z; wireRaPos.position = rtr;
					float k = z;
					Vector3 sn = wireLaPos.position; sn.y = k; wireLaPos.position = sn;
				}
			}
		}else{
			playerPos.position = wireRaPos.position = wireLaPos.position;
		}
				
				
		if(!wireLbShot){wireLbPos.position = playerPos.position;}
		if(!wireRbShot){wireRbPos.position = playerPos.position;}
		
		
	}
	
	/// <summary>
	/// Moves the left or right aim marker to where the touch ray hits the masked layers; if the ray
	/// hits nothing, the marker keeps its last position.
	/// </summary>
	public virtual void hyoujunL(Vector2 m_vec2, bool m_L){
		ray = myCamera.ScreenPointToRay (m_vec2);
		if(Physics.Raycast (ray,out hit,Mathf.Infinity,layer)){
			if(m_L){
				objL.position =hit.point;
			}else{
				obj.position =hit.point;
			}
			
		}
	}
	
	/// <summary>
	/// Runs every tick for each side. It acts only when the return flag is set: it turns the tip
	/// into a kinematic trigger, steps it toward the player and detaches it from any parent.
	/// </summary>
	public virtual void wireReturn(bool m_wr,GameObject m_obj,Transform m_wp,bool m_wl,bool m_ws){
		if(m_wr){
				m_obj.collider.isTrigger = true;
				m_obj.rigidbody.isKinematic = true;
			
				m_wp.LookAt(playerPos.transform);
				
				m_wp.position += m_wp.forward * wireRspeed *Time.deltaTime;
				
				WireLKaisyuu(kaisyuuEria,m_wp,m_wl);
				
				if(m_wl){
					wireLbPos.parent = null;
				}else{
					wireRbPos.parent = null;
				}
			
		}
	}
	
	/// <summary>
	/// Collection step. Within m_eria of the player, all of the side's flags are cleared and the
	/// wire is reset, so the side can fire again.
	/// </summary>
	public virtual void WireLKaisyuu(int m_eria,Transform m_Wb,bool m_WL){
		if(Vector3.Distance(m_Wb.position,playerPos.position)<=m_eria){
			if(m_WL){
				wireLbShot =false;
				wireLbHit = false;
				wireLbReturn = false;
				initWireStatus(wireLb,wireLaSJ);
				wireLaMove = false;
			}else{
				wireRbShot =false;
				wireRbHit = false;
				wireRbReturn = false;
				initWireStatus(wireRb,wireRaSJ);
				wireRaMove= false;
			}
			
		}
	}
	
	/// <summary>
	/// True when a ray of length 3 from WireEriaCamera hits nothing on layer 4; touches over such
	/// objects do not operate the wires.
	/// </summary>
	public virtual bool wireEria(Vector2 m_vec2){
		ray = wireEriaCamera.ScreenPointToRay(m_vec2);
		if(Physics.Raycast(ray,out hit,3,wireLayer)){
			return false;
		}else{
			return true;
		}
	}
	
	public virtual void wireKinematic(bool m_boo){
		wireLa.rigidbody.isKinematic = m_boo;
		wireRa.rigidbody.isKinematic = m_boo;
	}
	
	public virtual void  changeFollowTarget(Transform m_trs){
		followTransformChash.targetTransform = m_trs;
	}
	
	/// <summary>
	/// While jump is held with gas left during physics flight, La is pushed up by gasPower each
	/// frame. With gussHose 1.4, one gas is used about every 0.71 s.
	/// </summary>
	public virtual void uprBoost(){
		if(CC2chash.guss > 0 && CC2chash.btJump){
				if(!wireLa.rigidbody.isKinematic || !wireRa.rigidbody.isKinematic){
					smoke.active = true;
					wireLa.rigidbody.AddForce(new Vector3(0,gasPower,0));
					gussDown +=gussHose * Time.deltaTime;
					if(gussDown >= 1){
						gussDown = 0;
						CC2chash.guss -= 1;
					}
				}
		}
	}
	
	/// <summary>
	/// When the game loop stops, flight is ended and both pulls are cancelled.
	/// </summary>
	public virtual void checkGameEnd(){
		if(!CC2chash.loopFlg){
			wireKinematic (true);
			changeFollowTarget(playerPos);
			smoke.active = false;
			wireLaMove = false;
			wireRaMove = false;
		}
	}
	
	/// <summary>
	/// Keeps La inside z -105..301, x -203..201 and y at most 140. A z value below -105 is set to
	/// -104.
	/// </summary>
	public virtual void eriaFix(){
		if(wireLaPos.position.z < -105){
			Vector3 pos = wireLaPos.position; pos.z = -104; wireLaPos.position = pos;
		}else if(wireLaPos.position.z > 301){
			Vector3 pos = wireLaPos.position; pos.z = 300; wireLaPos.position = pos;
		}
		
		
		if(wireLaPos.position.x < -203){
			Vector3 pos = wireLaPos.position; pos.x = -203; wireLaPos.position = pos;
		}else if(wireLaPos.position.x > 201){
			Vector3 pos = wireLaPos.position; pos.x = 201; wireLaPos.position = pos;
		}
		
		if(wireLaPos.position.y > 140){
			Vector3 pos = wireLaPos.position; pos.y = 140; wireLaPos.position = pos;
		}
		
		
	}
	
	/// <summary>
	/// The titan-mode bounds are tighter: x -195..193 and z -95..293.
	/// </summary>
	public virtual void titanEriaFix(){
		if(CC2chash.titanFlg){
			if(playerPos.position.z < -95){
				Vector3 pos = playerPos.position; pos.z = -95; playerPos.position = pos;
			}else if(playerPos.position.z > 293){
				Vector3 pos = playerPos.position; pos.z = 293; playerPos.position = pos;
			}
			
			
			if(playerPos.position.x < -195){
				Vector3 pos = playerPos.position; pos.x = -195; playerPos.position = pos;
			}else if(playerPos.position.x > 193){
				Vector3 pos = playerPos.position; pos.x = 193; playerPos.position = pos;
			}
			
			
		}
	}
	
	/// <summary>
	/// Per-character overrides of the defaults (wirePower 3000, gussHose 1.4, springPower 1). For
	/// example, state 6 gives 4000, 1.2 and 5; unlisted states keep the defaults.
	/// </summary>
	public virtual void charaParam(){
		if(CC2chash.charaState == 2){
			wirePower = 3700;
			gussHose = 2.0f;
		}else if(CC2chash.charaState == 1 || CC2chash.charaState == 9){
			wirePower = 3300;
		}else if(CC2chash.charaState == 3){
			gussHose = 0.9f;
		}else if(CC2chash.charaState == 4){
			gussHose = 1.5f;
			wirePower = 3500;
		}else if(CC2chash.charaState == 5){
			gussHose = 1.7f;
			wirePower= 3500;
		}else if(CC2chash.charaState == 6 || CC2chash.charaState == 14){
			gussHose = 1.2f;
			wirePower = 4000;
			springPower = 5;
		}else if(CC2chash.charaState == 7){
			wirePower = 3500;
			springPower = 3;
		}else if(CC2chash.charaState == 10){
			gussHose = 1.2f;
			wirePower = 3800;
			springPower = 3;
		}else if(CC2chash.charaState == 11){
			gussHose = 0.9f;
			wirePower = 3500;
			springPower = 4;
		}else if(CC2chash.charaState == 12){
			wirePower = 3600;
			springPower = 4;
		}else if(CC2chash.charaState == 13){
			gussHose = 1.5f;
			wirePower = 4000;
			springPower = 5;
		}
	}
	
	/// <summary>
	/// Gives the left wire mesh its own instance of the wireOrange material.
	/// </summary>
	public virtual void wireLmaterialChange(){
		Material mt = null;
		SkinnedMeshRenderer smr =(SkinnedMeshRenderer)GameObject.Find("wireL").GetComponentInChildren(typeof(SkinnedMeshRenderer));
		mt = (Material)MonoBehaviour.Instantiate(Resources.Load("wireOrange", typeof(Material)));
		smr.material = mt;
	}
	
	/// <summary>
	/// Instantiates the three sound sources from Resources and stores them in the public fields.
	/// </summary>
	public virtual void seGet(){
		AudioSource audio = null as AudioSource;
		audio = (AudioSource)MonoBehaviour.Instantiate((AudioSource)Resources.Load("se/SE_rittai", typeof(AudioSource)));
		se_hassya = audio;
		
		se_move = (AudioSource)MonoBehaviour.Instantiate((AudioSource)Resources.Load("se/SE_return", typeof(AudioSource)));
		se_gasgire = (AudioSource)MonoBehaviour.Instantiate((AudioSource)Resources.Load("se/SE_gasgire", typeof(AudioSource)));
	}
	
	/// <summary>
	/// Only the clip is taken from the given source; playback happens on this object's own
	/// AudioSource.
	/// </summary>
	public virtual void playSe(AudioSource m_audio){
		audio.clip = m_audio.clip;
		audio.Play ();
	}
	
	public virtual bool isOnline(){
		if(Application.loadedLevelName == "online_stage"){
			return true;
		}else{
			return false;
		}
	}
}

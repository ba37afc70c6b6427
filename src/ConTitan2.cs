/*
 * Drives one enemy titan from spawn to removal. Awake and Start set it up: mesh, size, animation
 * wrap modes, speed and part life from the stored "currentStage", and a position when offline.
 * Start then loops as a coroutine until the child ConTitanWeek sets hitWeekFlg. Each pass clamps
 * the position, keeps attackFlg in step with the attack animations, switches the bodyAE hit object
 * on during set slices of some clips, and runs the buttobasiFlg launch. After the loop it records
 * the kill, plays "down", spawns a successor offline, fades the body, frees attached wire ends and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ConTitan2 : MonoBehaviour {
	/// <summary>
	/// Set in init from the "Player"-tagged object; move turns toward it only while taracePlayerFlg
	/// is true.
	/// </summary>
	private Transform playerPos;
	private Transform myTrans;

	/// <summary>
	/// Found among this object's children in init; its hitWeekFlg ends the Start loop and starts
	/// the death sequence.
	/// </summary>
	public ConTitanWeek CTWcash;
	/// <summary>
	/// Taken from the MainCamera's ConChara2, which holds the shared titanList counter and the
	/// nightFlg, charaState, titanFlg and loopFlg this class reads or writes.
	/// </summary>
	private ConChara2 CC2cash;

	/// <summary>
	/// Kept true while a Player-tagged collider is inside this object's trigger, via OnTriggerEnter
	/// and OnTriggerExit.
	/// </summary>
	public bool taracePlayerFlg;
	public bool deadFlg;
	/// <summary>
	/// While true, move does nothing. attackCheck rewrites it on every loop pass, and the launch
	/// branch clears it.
	/// </summary>
	public bool attackFlg;
	/// <summary>
	/// While true, the loop skips attack handling and runs the launch branch, which clears this
	/// flag when it ends; this class never sets it.
	/// </summary>
	public bool buttobasiFlg;

	/// <summary>
	/// Forward units per second in move. Its random value is picked by stageLv through
	/// statusSetting.
	/// </summary>
	public int speed;
	public int maxSpeed;
	public float rotSpeed;
	public float maxRotSpeed;
	public float animeSpeed = 1;

	/// <summary>
	/// Hit object that is switched on only inside the timed animation windows in Start. init finds
	/// it and turns it off.
	/// </summary>
	GameObject bodyAE;

	public bool hissatu;

	public RittaiKidou2 rittaiKidouChash;

	/// <summary>
	/// fixPartLife always sets all four part values together with maxPartLife.
	/// </summary>
	public int armL = 100;
	public int footL2 = 100;
	public int armR = 100;
	public int footR2 = 100;
	public int maxPartLife = 100;

	//------------------------------------------------------
	virtual public void Awake(){
		// Runs before Start, so the counter is raised online before any death can lower it.
		CC2cash = GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2") as ConChara2;

		if(isOnline ())
			CC2cash.titanList ++;
	}
	virtual public IEnumerator Start () {
		init();

		// Special titans keep both their mesh and their scale. Big-face titans keep their mesh but
		// are still scaled offline.
		if(!isSpTitan()){
			if(!isBigFace())
				changeMesh();
			
			if(!isOnline())
				sizeLv();		
		}

		conAnime();
		stageLv();
		fixPartLife ();

		if(!isOnline())
			positionFix();

		// Both were already copied in stageLv; nothing between changes speed or rotSpeed.
		maxSpeed = speed;
		maxRotSpeed = rotSpeed;

		// Taken once after setup, and put back after every launch so the titan stands in its
		// starting pose again.
		Quaternion tmpRot = myTrans.rotation;
		// Each pass ends with a 0.1 s wait. After the longer waits, hitWeekFlg is tested again,
		// and continue sends control back to this condition so a death is not held up.
		while(!CTWcash.hitWeekFlg) {
			eriaFix();

			if(!buttobasiFlg){
				attackCheck();
				// Sets the fall speed to -25 each pass and keeps the horizontal velocity.
				if(!rigidbody.isKinematic)
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, -25, rigidbody.velocity.z);

				// For a 3 s "roring" clip, bodyAE turns on at 0.6 s and off at 2.6 s, then the
				// loop waits 1.5 s more.
				if(gameObject.name == "titan_super" || gameObject.name == "titan_super(Clone)"){
					if(animation.IsPlaying("roring")){
						attackFlg = true;
						yield return new WaitForSeconds(animation["roring"].length / 5);
						bodyAE.active = true;
						if(CTWcash.hitWeekFlg){
							bodyAE.active = false;
							continue;
						}
						yield return new WaitForSeconds(animation["roring"].length / 1.5f);
						bodyAE.active = false;
						if(CTWcash.hitWeekFlg)
							continue;
						yield return new WaitForSeconds(animation["roring"].length / 2);
					}
				}
				else if(gameObject.name == "titan_armor" || gameObject.name == "titan_armor(Clone)"){
					// For a 2 s "hissatu" clip, bodyAE is live from 1 s to 1.5 s.
					if(animation.IsPlaying("hissatu")){
						attackFlg = true;
						yield return new WaitForSeconds(animation["hissatu"].length / 2);
						bodyAE.active = true;
						if(CTWcash.hitWeekFlg){
							bodyAE.active = false;
							continue;
						}
						yield return new WaitForSeconds(animation["hissatu"].length / 4);
						bodyAE.active = false;
						if(CTWcash.hitWeekFlg)
							continue;
					}
				}
				else if(gameObject.name == "titan_woman" || gameObject.name == "titan_woman(Clone)"){
					// "gard" is not in isAttack. attackCheck clears the flag at the start of each
					// pass, but this line sets it again in the same frame, so it stays true while
					// "gard" plays.
					if(animation.IsPlaying("gard")){
						attackFlg = true;
					}
				}

				// Applies to every titan type. A launch that starts during the window also
				// switches bodyAE off early.
				if(animation.IsPlaying("headSliding")){
					yield return new WaitForSeconds(animation["headSliding"].length / 5);
					bodyAE.active = true;
					if(CTWcash.hitWeekFlg || buttobasiFlg){
						bodyAE.active = false;
						continue;
					}
					yield return new WaitForSeconds(animation["headSliding"].length / 2);
					bodyAE.active = false;
					if(CTWcash.hitWeekFlg || buttobasiFlg)
						continue;
					yield return new WaitForSeconds(animation["headSliding"].length / 2);
				}
			}

			else{
				// Only non-special titans are thrown. Special ones just have their flags cleared.
				if(!isSpTitan()){
					// Freeing every axis and dropping drag to 0.01 lets the force and torque below
					// throw the body.
					myTrans.rigidbody.constraints = RigidbodyConstraints.None;
					rigidbody.drag = 0.01f;
					if(CTWcash.hitWeekFlg)
						continue;
					yield return new WaitForSeconds(0.01f);
					myTrans.rigidbody.AddForce(new Vector3(0, 8000, 0));
					// The int overload of Random.Range excludes the max, so each torque axis gets
					// 1000 to 9999.
					myTrans.rigidbody.AddRelativeTorque(Random.Range(1000, 10000), Random.Range(1000, 10000), Random.Range(1000, 10000), ForceMode.Acceleration);
					yield return new WaitForSeconds(1);

					if(CTWcash.hitWeekFlg)
						continue;

					// A hit that arrives during this wait ends the loop only after the restore
					// below and the 0.1 s wait.
					yield return new WaitForSeconds(9);

					// High drag and freezing all rotation axes stop the tumble, and tmpRot puts
					// the titan upright again.
					rigidbody.drag = 10;
					myTrans.rotation = tmpRot;
					rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationY;
				}
				attackFlg = false;
				buttobasiFlg = false;
			}
			yield return new WaitForSeconds(0.1f);
		}

		// Looked up now but only used after the fade, to release wire ends still hanging on a
		// titan body.
		GameObject lb = GameObject.Find("Lb");
		GameObject rb = GameObject.Find("Rb");

		myTrans.rigidbody.isKinematic = true;

		// Runs while deadFlg is still false. The kill counter it raises depends on
		// CC2cash.charaState.
		whoKill();
		yield return new WaitForSeconds(0.03f);
		// Stops Update from calling move.
		deadFlg = true;
		myTrans.rigidbody.isKinematic = false;
		myTrans.rigidbody.drag = 1;
		myTrans.rigidbody.constraints = RigidbodyConstraints.None;

		// Clamp plays "down" once instead of looping; at 0.7 speed it runs slower than authored.
		animation["down"].wrapMode = WrapMode.Clamp;
		animation["down"].speed = 0.7f;
		animation.CrossFade("down");

		// Offline only: lowers the titan count and may spawn a new enemy or a boss.
		if(!isOnline())
			titanListCon();
		// Makes every child rigidbody kinematic except the one on "Head".
		ConRigidbody();

		if(isOnline()){
			PhotonView photonView = (PhotonView)GetComponent(typeof(PhotonView));

			// Only the client that owns this PhotonView clears CC2cash.loopFlg.
			if(photonView.isMine)
				CC2cash.loopFlg = false;
		}

		yield return new WaitForSeconds(2);
		// The transparent shader lets the alpha fade below show.
		var rootObj = (SkinnedMeshRenderer)myTrans.GetComponentInChildren(typeof(SkinnedMeshRenderer));
		rootObj.material.shader = Shader.Find("Transparent/Diffuse");

		// Alpha drops 0.2 every 0.1 s. From 1.0 it goes 0.8, 0.6, 0.4, 0.2, about 0, so the fade
		// ends after five steps, about 0.5 s.
		while(rootObj.material.color.a > 0.1f){
			Color fadeColor = rootObj.material.color;
			fadeColor.a = rootObj.material.color.a - 2 * 0.1f;
			rootObj.material.color = fadeColor;

			yield return new WaitForSeconds(0.1f);
		}

		// A wire end parented under any TitanBody-tagged object is detached and flagged for
		// return, so Destroy does not take it along with this hierarchy.
		if(lb.transform.parent != null && lb.transform.parent.tag == "TitanBody"){
			lb.transform.parent = null;
			rittaiKidouChash.wireLbReturn = true;
		}
		if(rb.transform.parent != null && rb.transform.parent.tag == "TitanBody"){
			rb.transform.parent = null;
			rittaiKidouChash.wireRbReturn = true;
		}

		// isKikou only matches names ending in "(Clone)".
		if(isKikou()){
			PlayerPrefs.SetInt("killKikou" , PlayerPrefs.GetInt("killKikou" , 0) + 1);
		}

		yield return new WaitForSeconds(0.01f);
		Destroy(gameObject);
	}

	virtual public void Update () {
		// Online titans never move through this method.
		if(!deadFlg && !isOnline())
			move();
	}

	/// <summary>
	/// Must run first in Start, since later setup uses myTrans, CTWcash and bodyAE.
	/// </summary>
	virtual public void init(){
		playerPos = GameObject.FindGameObjectWithTag("Player").transform;
		myTrans = transform;
		rittaiKidouChash = GameObject.Find("Rittai").GetComponent(typeof(RittaiKidou2)) as RittaiKidou2;
		CTWcash = myTrans.GetComponentInChildren(typeof(ConTitanWeek)) as ConTitanWeek;

		// The titan_biest keeps bodyAE under its right arm; every other titan keeps it under
		// Body_upr1.
		if(name == "titan_biest" || name == "titan_biest(Clone)") {
			bodyAE = transform.Find("Armature/Root/Body_upr1/Body_upr2/SholderR/ArmR1/ArmR2/ArmR3/BodyAE").gameObject;
			bodyAE.active = false;
		}else{
			bodyAE = 
				transform
					.FindChild("Armature")
					.transform.FindChild("Root")
					.transform.FindChild("Body_upr1")
					.transform.FindChild("BodyAE").gameObject;
			bodyAE.active = false;
		}
	}

	virtual public void OnTriggerEnter(Collider c){
		if(c.tag == "Player")
			taracePlayerFlg = true;
	}

	virtual public void OnTriggerExit(Collider c){
		if(c.tag == "Player")
			taracePlayerFlg = false;
	}

	virtual public void move(){
		if(!attackFlg){
			if(taracePlayerFlg){
				// rotSpeed, between 0.1 and 0.7 from stageLv, is the fraction of the turn covered
				// each frame and is not scaled by deltaTime.
				myTrans.rotation = Quaternion.Slerp(myTrans.rotation, Quaternion.LookRotation(playerPos.position - myTrans.position), rotSpeed);

				Quaternion rot = myTrans.rotation;
				// Setting the x and then the z quaternion component to zero removes pitch and
				// roll, leaving a turn about the vertical axis.
				rot.x = 0;
				myTrans.rotation = rot;
				rot = myTrans.rotation;
				rot.z = 0;
				myTrans.rotation = rot;
			}
			// Always moves along the local forward axis, even when not steering. At speed 10 and
			// 60 fps that is about 0.17 units a frame.
			myTrans.Translate(new Vector3(0, 0, speed * Time.deltaTime));
		}
	}
	virtual public void conAnime(){
		// Clamp makes each clip play once, so isAttack turns false when a clip finishes.
		animation["asimoto"].wrapMode = WrapMode.Clamp;
		animation["maepaku"].wrapMode = WrapMode.Clamp;
		animation["humituke"].wrapMode = WrapMode.Clamp;
		animation["tyuudan"].wrapMode = WrapMode.Clamp;
		animation["joudan"].wrapMode = WrapMode.Clamp;
		animation["headSliding"].wrapMode = WrapMode.Clamp;
		animation["hidaripaku"].wrapMode = WrapMode.Clamp;
		animation["migipaku"].wrapMode = WrapMode.Clamp;
		animation["uepaku2"].wrapMode = WrapMode.Clamp;

		if(gameObject.name == "titan_woman" || gameObject.name == "titan_woman(Clone)"){
			animation["gard"].wrapMode = WrapMode.Clamp;
		}
		else if(gameObject.name == "titan_super" || gameObject.name == "titan_super(Clone)"){
			animation["roring"].wrapMode = WrapMode.Clamp;
		}
		else if(gameObject.name == "titan_armor" || gameObject.name == "titan_armor(Clone)"){
			animation["hissatu"].wrapMode = WrapMode.Clamp;
		}
	}
	virtual public void conAnimeSpeed(){
		animation["maepaku"].speed = animeSpeed;
		animation["asimoto"].speed = animeSpeed;
		animation["tyuudan"].speed = animeSpeed;
		// The names "45" and "70" skip humituke and joudan respectively.
		if(gameObject.name != "45") 
			animation["humituke"].speed = animeSpeed;
		if(gameObject.name != "70") 
			animation["joudan"].speed = animeSpeed;
	}
	/// <summary>
	/// True while any one of these seven clips plays; attackCheck copies the result into attackFlg.
	/// </summary>
	virtual public bool isAttack(){
		return 	animation.IsPlaying("asimoto")
			||	animation.IsPlaying("maepaku")
				||	animation.IsPlaying("humituke")
				||	animation.IsPlaying("tyuudan")
				||	animation.IsPlaying("joudan")
				||	animation.IsPlaying("headSliding")
				||	animation.IsPlaying("uepaku2");
	}
	virtual public void titanListCon(){
		// Lowered by one and floored at 0 before the spawn checks below.
		CC2cash.titanList --;

		if(CC2cash.titanList <= 0)
			CC2cash.titanList = 0;
		int tmpStage = PlayerPrefs.GetInt("currentStage" , 1);
		// With the default enemySet of 3, max is 2.
		int max = PlayerPrefs.GetInt("enemySet" , 3) - 1;

		// Example with enemySet 3: the count falls from 4 to 3. On stage 20 that equals max + 1,
		// so a boss spawns; on a non-boss stage 3 > 2, so a regular enemy spawns. Falling from 3
		// to 2 spawns nothing.
		if(tmpStage == 80 && CC2cash.titanList == max + 1)
			outBoss(tmpStage);
		else if(tmpStage == 60 && CC2cash.titanList == max + 1)
			outBoss(tmpStage);
		else if(tmpStage == 40 && CC2cash.titanList == max + 1)
			outBoss(tmpStage);
		else if(tmpStage == 20 && CC2cash.titanList == max + 1)
			outBoss(tmpStage);
		else if(CC2cash.titanList > max)
			outEnemy(tmpStage);
	}
	/// <summary>
	/// Keeps z between -95 and 295 and x between -195 and 195; positionFix scatters titans over the
	/// same box.
	/// </summary>
	virtual public void eriaFix(){
		if(myTrans.position.z < -95)
			myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, -95);
		else if(myTrans.position.z > 295)
			myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, 295);

		if(myTrans.position.x < -195)
			myTrans.position = new Vector3(-195, myTrans.position.y, myTrans.position.z);
		else if(myTrans.position.x > 195)
			myTrans.position = new Vector3(195, myTrans.position.y, myTrans.position.z);
	}
	virtual public void statusSetting(int m_spMin, int m_spMax, float m_rotMin, float m_rotMax){
		// The int overload excludes the max, so (21, 41) gives 21 to 40. The float rotation range
		// includes both ends.
		speed = Random.Range(m_spMin, m_spMax);
		rotSpeed = Random.Range(m_rotMin, m_rotMax);
	}
	virtual public void stageLv(){
		int tmpStage = PlayerPrefs.GetInt("currentStage" , 1);
		// Tiers are tested from the highest stage down; the first threshold the stage meets picks
		// the ranges.
		if(gameObject.name == "kikoub(Clone)"){
			if(tmpStage >= 31)
				statusSetting(21, 41, 0.5f, 0.7f);
			else if(tmpStage >= 11)
				statusSetting(21, 31, 0.5f, 0.7f);
			else 
				statusSetting(15, 21, 0.3f, 0.5f);
		}else if(gameObject.name == "kikou9(Clone)"){
			if(tmpStage >= 31)
				statusSetting(15, 36, 0.5f, 0.7f);
			else if(tmpStage >= 11)
				statusSetting(15, 26, 0.5f, 0.7f);
			else 
				statusSetting(10, 21, 0.3f, 0.5f);
		}else{
			if(tmpStage >= 81)
				statusSetting(20, 36, 0.5f, 0.7f);
			else if(tmpStage >= 71)
				statusSetting(20, 26, 0.5f, 0.7f);
			else if(tmpStage >= 50)
				statusSetting(20, 41, 0.5f, 0.7f);
			else if(tmpStage >= 40)
				statusSetting(15, 26, 0.5f, 0.7f);
			else if(tmpStage >= 31)
				statusSetting(10, 21, 0.5f, 0.7f);
			else if(tmpStage >= 21)
				statusSetting(7, 21, 0.4f, 0.6f);
			else if(tmpStage >= 15)
				statusSetting(7, 17, 0.4f, 0.5f);
			else if(tmpStage >= 11)
				statusSetting(5, 14, 0.3f, 0.4f);
			else if(tmpStage >= 7)
				statusSetting(2, 11, 0.2f, 0.3f);
			else if(tmpStage >= 4)
				statusSetting(1, 7, 0.1f, 0.2f);
			else if(tmpStage >= 1)
				statusSetting(1, 4, 0.1f, 0.15f);
		}

		if(CC2cash.nightFlg && !isSpTitan()){
			// Integer halving, so a speed of 15 becomes 7.
			speed /= 2;
			rotSpeed /= 2;
		}

		// Applied after the night halving. Only the "(Clone)" name gets these higher ranges.
		if(gameObject.name == "titan_woman(Clone)"){
			statusSetting(21, 41, 0.5f, 0.7f);
		}

		maxSpeed = speed;
		maxRotSpeed = rotSpeed;
	}
	virtual public void attackCheck(){
		if(isAttack())
			attackFlg = true;
		else
			attackFlg = false;
	}
	virtual public void ConRigidbody(){
		Component[] transFormComponents;
		// The result includes this object's own Transform as well as its children.
		transFormComponents = gameObject.GetComponentsInChildren(typeof(Transform));

		foreach(Transform ua in transFormComponents) {
			if(ua.rigidbody != null && ua.gameObject.name != "Head")
				ua.rigidbody.isKinematic = true;
		}
	}
	virtual public void changeMesh(){
		SkinnedMeshRenderer meshObj = (SkinnedMeshRenderer)myTrans.GetComponentInChildren(typeof(SkinnedMeshRenderer));
		GameObject loadMesh = null;
		// 1 to 10, since the max is excluded. Each number picks one mesh resource.
		int meshNo = Random.Range(1, 11);

		if(meshNo == 1)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short1b", typeof(GameObject)));
		else if(meshNo == 2)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short2", typeof(GameObject)));		
		else if(meshNo == 3)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short3", typeof(GameObject)));
		else if(meshNo == 4)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short4", typeof(GameObject)));
		else if(meshNo == 5)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_long", typeof(GameObject)));
		else if(meshNo == 6)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_hage", typeof(GameObject)));
		else if(meshNo == 7)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short5", typeof(GameObject)));
		else if(meshNo == 8)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short6", typeof(GameObject)));
		else if(meshNo == 9)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_long2", typeof(GameObject)));
		else if(meshNo == 10)
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_long3", typeof(GameObject)));
		else
			loadMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_hage", typeof(GameObject)));

		// The spawned prefab is used only to borrow its MeshFilter's mesh and is destroyed right
		// after.
		MeshFilter loadMeshData = (MeshFilter)loadMesh.GetComponent(typeof( MeshFilter ));
		meshObj.sharedMesh = loadMeshData.sharedMesh;
		Destroy(loadMesh);
	}
	virtual public void outEnemy(int m_stage){
		// 1 to 100, used as a percentage. From stage 41, values 61 to 100 (40%) pick a "9"
		// variant, 31 to 60 (30%) the middle group, and 1 to 30 (30%) the last group.
		int rnd = Random.Range(1, 101);

		if(m_stage >= 41){
			if(rnd > 60){
				rnd = Random.Range(1, 4);
				
				if(rnd == 1)			myInstantiate("enemy/lv1/9");
				else if(rnd == 2)		myInstantiate("enemy/lv2/9");
				else if(rnd == 3)		myInstantiate("enemy/lv1b/9");
			}
			else if(rnd > 30){
				rnd = Random.Range(1, 5);

				if(rnd == 1)			myInstantiate("enemy/kikou/kikou9");
				else if(rnd == 2)		myInstantiate("enemy/lv2/15");
				else if(rnd == 3)		myInstantiate("enemy/lv1b/15");
				else					myInstantiate("enemy/kikou/titan_big_face2");
			}
			else{
				rnd = Random.Range(1, 5);
				
				if(rnd == 1)			myInstantiate("enemy/lv2/3");
				else if(rnd == 2)		myInstantiate("enemy/lv2/4");
				else if(rnd == 3)		myInstantiate("enemy/lv2/6");
				else					myInstantiate("enemy/kikou/kikoub2");
			}
		}
		else if(m_stage >= 15){
			if(rnd > 60){
					myInstantiate("enemy/lv1/9");
			}
			else if(rnd > 30){
				rnd = Random.Range(1, 3);
				
				if(rnd == 1)			myInstantiate("enemy/lv1/6");
				else					myInstantiate("enemy/lv2/6");
			}
			else if(rnd > 15){
				rnd = Random.Range(1, 3);
				
				if(rnd == 1)			myInstantiate("enemy/lv2/4");
				else					myInstantiate("enemy/lv1b/4");
			}
			else{
				rnd = Random.Range(1, 3);
				
				if(rnd == 1)			myInstantiate("enemy/lv2/3");
				else					myInstantiate("enemy/lv1b/3");
			}
		}
		else if(m_stage >= 11){
			if(rnd > 40)
				myInstantiate("enemy/lv1/6");
			else if(rnd > 20)
				myInstantiate("enemy/lv2/4");
			else
				myInstantiate("enemy/lv2/3");
		}
		else if(m_stage >= 8){
			if(rnd > 70)
				myInstantiate("enemy/lv1/6");
			else if(rnd > 30)
				myInstantiate("enemy/lv1/4");
			else
				myInstantiate("enemy/lv2/3");
		}
		else if(m_stage >= 4){
			if(rnd > 70)
				myInstantiate("enemy/lv1/4");
			else
				myInstantiate("enemy/lv1/3");
		}
		else if(m_stage > 0){
			myInstantiate("enemy/lv1/3");
		}
	}
	virtual public void myInstantiate(string m_str){
		// The spawn gets a "(Clone)" suffix, which the name checks in sizeLv, stageLv and isKikou
		// test for.
		Instantiate(Resources.Load(m_str , typeof(GameObject)));
	}
	virtual public void sizeLv(){
		// Names not matched below keep 0.5.
		float size = 0.5f;
		string tmpStr = gameObject.name;
		if(isOnline()){
		}else if(tmpStr== "15(Clone)"){
			size = Random.Range(2.1f, 3);
		}else if(tmpStr== "9(Clone)" || tmpStr== "kikou9(Clone)"){
			size = Random.Range(1.5f, 2);
			size = sizeLv2(size);
		}else if(tmpStr== "6(Clone)"){
			size = Random.Range(1, 1.5f);
			size = sizeLv2(size);
		}else if(tmpStr== "4(Clone)"){
			size = Random.Range(0.75f, 1);
			size = sizeLv2(size);
		}else if(tmpStr== "3(Clone)"){
			size = Random.Range(0.5f, 0.75f);
			size = sizeLv2(size);
		}else if(tmpStr== "kikoub(Clone)" || tmpStr== "kikoub2(Clone)" || tmpStr== "kikoub2"){
			// Int overload, so these titans get a whole scale of 1 to 5.
			size = Random.Range(1, 6);
		}else if(tmpStr== "titan_big_face1(Clone)" || tmpStr== "titan_big_face1"){
			size = Random.Range(0.5f, 2.5f);
		}else if(tmpStr== "titan_big_face2(Clone)" || tmpStr== "titan_big_face2"){
			size = Random.Range(0.5f, 0.7f);
		}

		myTrans.localScale = new Vector3(size, size, size);
	}
	virtual public void positionFix(){
		// Int ranges exclude the max: z falls in -95 to 294 and x in -195 to 194.
		int z = Random.Range(-95, 295);
		myTrans.position = new Vector3(myTrans.position.x, myTrans.position.y, z);
		int x = Random.Range(-195, 195);
		myTrans.position = new Vector3(x, myTrans.position.y, myTrans.position.z);
	}
	/// <summary>
	/// These four types skip changeMesh, sizeLv and the launch sequence.
	/// </summary>
	virtual public bool isSpTitan(){
		return 		(gameObject.name == "titan_super" 
				 ||	gameObject.name == "titan_super(Clone)"
		         ||	gameObject.name == "titan_armor"
		         ||	gameObject.name == "titan_armor(Clone)"
				 ||	gameObject.name == "titan_woman"
				 ||	gameObject.name == "titan_woman(Clone)"
				 ||	gameObject.name == "titan_biest"
				 ||	gameObject.name == "titan_biest(Clone)"
		);
	}
	virtual public bool isBigFace(){
		return 		(gameObject.name == "titan_big_face1" 
		             ||	gameObject.name == "titan_big_face1(Clone)"
		             ||	gameObject.name == "titan_big_face2"
		             ||	gameObject.name == "titan_big_face2(Clone)"
		);
	}
	virtual public void outBoss(int m_stage){
		if(m_stage == 80)			myInstantiate("enemy/boss/titan_biest");
		else if(m_stage == 60)		myInstantiate("enemy/boss/titan_woman");
		else if(m_stage == 40)		myInstantiate("enemy/boss/titan_armor");
		else if(m_stage == 20)		myInstantiate("enemy/boss/titan_super");
	}
	virtual public void fixPartLife(){
		int tmpStage = PlayerPrefs.GetInt("currentStage" , 1);
		if(isOnline()){
			// Online titans get 1000000 on every part.
			maxPartLife = armL = armR = footL2 = footR2 = 1000000;
		}else if(gameObject.name == "titan_armor" || gameObject.name == "titan_armor(Clone)"){
			maxPartLife = armL = armR = footL2 = footR2 = 500;
		}else if(gameObject.name == "titan_super" || gameObject.name == "titan_super(Clone)"){
			maxPartLife = armL = armR = footL2 = footR2 = 300;
		}else if(tmpStage > 34){
			maxPartLife = armL = armR = footL2 = footR2 = 225;
		}else if(tmpStage > 27){
			maxPartLife = armL = armR = footL2 = footR2 = 200;
		}else if(tmpStage > 20){
			maxPartLife = armL = armR = footL2 = footR2 = 175;
		}else if(tmpStage > 14){
			maxPartLife = armL = armR = footL2 = footR2 = 130;
		}else if(tmpStage > 7){
			maxPartLife = armL = armR = footL2 = footR2 = 100;
		}else if(tmpStage > 0){
			maxPartLife = armL = armR = footL2 = footR2 = 60;
		}
	}
	virtual public void whoKill(){
		// States 1 and 12 add to "erenToubatu" only while CC2cash.titanFlg is false. State 8 adds
		// to "kurisutaToubatu".
		if(CC2cash.charaState == 1 || CC2cash.charaState == 12){
			if(!CC2cash.titanFlg){
				PlayerPrefs.SetInt("erenToubatu" , PlayerPrefs.GetInt("erenToubatu" , 0) + 1);
			}
		}else if(CC2cash.charaState == 8){			
			PlayerPrefs.SetInt("kurisutaToubatu" , PlayerPrefs.GetInt("kurisutaToubatu" , 0) + 1);
		}
	}
	virtual public bool isKikou(){
		return 		(name == "kikou9(Clone)" 
				 ||	name == "kikoub(Clone)"
		         ||	name == "kikoub2(Clone)"
		         ||	name == "titan_big_face1(Clone)"
		         ||	name == "titan_big_face2(Clone)"
		);
	}
	virtual public float sizeLv2(float m_size){
		int tmpStage = PlayerPrefs.GetInt("currentStage" , 1);
		// 1 to 10. Above stage 80, 6 to 10 doubles the size (50%); above 60, 8 to 10 (30%); above
		// 40, only 10 (10%). Stage 40 and below never doubles.
		int rnd = Random.Range(1, 11);

		if(tmpStage > 80){
			if(rnd > 5)			m_size *= 2.0f;
		}else if(tmpStage > 60){
			if(rnd > 7)			m_size *= 2.0f;
		}else if(tmpStage > 40){
			if(rnd > 9)			m_size *= 2.0f;
		}

		return m_size;
	}
	virtual public bool isOnline(){
		// Online mode is decided only by the loaded scene's name.
		return 				( Application.loadedLevelName == "online_stage");
	
	}
}

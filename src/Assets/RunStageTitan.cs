/*
 * Drives one titan in the run stage. A Start coroutine sets the titan up, then loops forever
 * between chasing the player and heading back to its spawn point. Update moves the titan each
 * frame from the shared attackFlg, attackAnimeFlg, speed and rotSpeed fields. Trigger scripts on
 * its children set attackAnimeFlg when an attack clip starts, and the coroutine clears it once the
 * queued "wark2" clip is playing.
 */
using UnityEngine;
using System.Collections;

public class RunStageTitan : MonoBehaviour {

	Transform playerPos;
	Transform myTrans;

	Vector3 initMyTrans;
	
	int attackPar = 10;
	int speed = 5;
	float rotSpeed = 0.1f;

	ConRunStage CRSchash;

	public bool attackFlg;

	public bool attackAnimeFlg;

	IEnumerator Start () {
		int stageLv = PlayerPrefs.GetInt( "currentStage" , 41 );
		gameLvCon();

		// Titans named run_lv2 are removed on stage 41, which is also the stage used when none is
		// saved.
		if(stageLv == 41 && name == "run_lv2"){
			Destroy(gameObject);
		}

		init();

		//AE配置
		conAnime();

		//移動速度
		speed_fix(3,11,0.1f,0.5f); 
		
		if(name != "woman"){
			//見た目変更
			changeMesh();
		}

		//ターゲット設定タイマー
		attackPar = Random.Range(1,6); 
		
		// The woman waits until goal drops to half its starting value, halved as an integer: a
		// goal of 101 gives a threshold of 50.
		int tmpGoal = (int)CRSchash.goal;

		if(name == "woman"){
			//ゴールの半分にならないと動かないタイマー
			while( CRSchash.goal > tmpGoal/2){ 
				yield return new WaitForSeconds (1);
			}
		}
		

		// Each cycle waits attackPar seconds, then chases at speed 6–10 for the next 3–5 s, then
		// wanders at speed 1–10 for 1–5 s. The int Random.Range excludes its max.
		while(true){

			// attackAnimeFlg is cleared only here, once per cycle, after the walk clip has
			// replaced the attack clip. Until then, move keeps the titan out of chase mode.
			if( isWorking() ){
				attackAnimeFlg = false;
			}
			yield return new WaitForSeconds (attackPar);
			attackMove(true,3,6); 
			speed_fix(6,11,0.1f,0.5f); 

			yield return new WaitForSeconds (attackPar);
			attackMove(false,1,6); 
			speed_fix(1,11,0.1f,0.5f); 

		}
	}

	void Update () {
		move();
	}

	void init () {
		playerPos = GameObject.FindGameObjectWithTag("Player").transform;

		CRSchash = (ConRunStage)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConRunStage));

		myTrans = transform;

		initMyTrans = myTrans.position; 
	}

	void move () {
		Quaternion rot;
		// Chasing needs attackFlg, no attack clip in progress and the stage loop running.
		// Otherwise the titan heads back toward its spawn point.
		if(attackFlg && !attackAnimeFlg && CRSchash.loopFlg){ //通常

			// A Slerp by rotSpeed (0.1–0.5) turns the titan only part of the way each frame, so
			// the turn is gradual. Zeroing the quaternion's x and z keeps it roughly upright.
			myTrans.rotation = Quaternion.Slerp(myTrans.rotation , Quaternion.LookRotation(playerPos.position - myTrans.position),rotSpeed);
			rot = myTrans.rotation;
			rot.x = 0; //回転制御
			myTrans.rotation = rot;
			rot = myTrans.rotation;
			rot.z = 0; //回転制御
			myTrans.rotation = rot;
			myTrans.Translate( new Vector3(0,0,speed * Time.deltaTime)); //移動
		
		} else { //通常状態でのステージ徘徊状態(追般きを止めて徘徊状態に) ・倒された時
			
			// A t of 1 snaps the titan to face the spawn point. The 180° turn and the negative
			// forward step then move it toward spawn while it faces away.
			myTrans.rotation = Quaternion.Slerp(myTrans.rotation , Quaternion.LookRotation(initMyTrans - myTrans.position),1f);
			rot = myTrans.rotation;
			rot.x = 0; //回転制御
			myTrans.rotation = rot;
			rot = myTrans.rotation;
			rot.z = 0; //回転制御
			myTrans.rotation = rot;

			myTrans.Rotate(0,180,0);
			
			myTrans.Translate( new Vector3(0,0,-speed * Time.deltaTime)); //移動

		}
	}

	public void attackMove (bool m_flg , int m_min , int m_max) {
		attackFlg = m_flg;
		attackPar = Random.Range(m_min,m_max);
	}

	public void speed_fix ( int sp_min , int sp_max , float ro_min , float ro_max ) {
		speed = Random.Range(sp_min,sp_max);
		rotSpeed = Random.Range(ro_min,ro_max);
	}

	public void changeMesh () {
		// Swaps the skinned mesh for one of six random meshes, since Range(1,7) yields 1–6. The
		// loaded instance only supplies its sharedMesh and is destroyed afterwards.
		SkinnedMeshRenderer skinMesh = (SkinnedMeshRenderer)myTrans.GetComponentInChildren(typeof(SkinnedMeshRenderer));
			
		GameObject createMesh = null;
		int rand = 1;
		rand = Random.Range(1,7);

		//短男1b 短男2 短男3 短男4 長男 禿男
		if(rand == 1){ 
			createMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short1b", typeof(GameObject)));
		} else if (rand == 2){
			createMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short2", typeof(GameObject)));
		} else if (rand == 3){
			createMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short3", typeof(GameObject)));
		} else if (rand == 4){
			createMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_short4", typeof(GameObject)));
		} else if (rand == 5){
			createMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_long", typeof(GameObject)));
		} else if (rand == 6){
			createMesh = (GameObject)Instantiate(Resources.Load("mesh/Mesh_N_hage", typeof(GameObject)));
		}
		
		//ロードしたオブジェクトの中のMeshFilter = 確率に応じて読み込んだメッシュ
		MeshFilter mf = (MeshFilter)createMesh.GetComponent(typeof(MeshFilter)); 
		
		//target = 変えたい見た目が入っているオブジェクト ← meshFilter.sharedMesh(ロードで手に入ったオブジェクトのMeshFilter)を代入
		skinMesh.sharedMesh = mf.sharedMesh; 
		
		//ロードしたオブジェクトを削除
		Destroy(createMesh); 
	}
	
	public void conAnime (){
		// Once makes each attack clip stop at its end, so the "wark2" clip queued by RunTitanAE
		// can follow it.
		animation["asimoto"].wrapMode = WrapMode.Once;	//足元払いAE
		animation["maepaku"].wrapMode = WrapMode.Once;	//前からパンチAE
		animation["humituke"].wrapMode = WrapMode.Once;	//踏みつける
		animation["headSliding"].wrapMode = WrapMode.Once;	//ヘッドスライディング
		animation["hidaripaku"].wrapMode = WrapMode.Once;	//左殴る
		animation["migipaku"].wrapMode = WrapMode.Once;	//右殴る
		animation["uepaku2"].wrapMode = WrapMode.Once;	//上から叩く2
	}

	public bool isWorking(){
		// "wark2" playing means the last attack has finished.
		if(animation.IsPlaying("wark2")){ return true; }
		else{ return false; }
	}

	public void gameLvCon(){
		// The level defaults to 2 when nothing is saved, and only level 1 removes the woman.
		int gameLV = PlayerPrefs.GetInt ("gameLV",2);

		if ( gameLV == 1 && name == "woman") { //難易度で女非表示
				Destroy(gameObject);
		}
	}

}

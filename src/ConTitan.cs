/*
 * Drives one enemy titan from spawn to removal: it registers itself in the camera's ConChara2
 * counter, then runs its whole life as the Start coroutine. That coroutine loops about every 0.01
 * s until the child ConTitanWeek reports a hit; each pass it turns toward a nearby player, plays
 * the attack windows, pauses while the child ConTitanHold holds the player, and otherwise walks
 * forward. After the loop ends it plays the down animation, unregisters, adds its name's number to
 * the score and fades out before destroying itself. The object's name ("45", "50", "70") selects
 * the special attacks and stats and is also the score value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConTitan : MonoBehaviour { private UnityEngine.Transform playerPos;
	private UnityEngine.Transform myTrans;
	
	private ConTitanWeek CTWcash;
	private ConTitanHold CTHoCash;
	private ConChara2 CC2cash;
	
	public int speed;
	public float rotSpeed;
	public float animeSpeed = 1;
	
	private GameObject bodyAE;
	private bool taracePlayerFlg;
	
	public bool deadFlg;
	
	private int lv = 1;//ステージ段階
	
	public bool hissatu;//必殺の為のフラグ
	private bool traceflg;//追跡

	public bool attackFlg;
	
	public virtual void  Awake(){
		CC2cash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2");
		// Balanced by titanListCon once the titan dies.
		CC2cash.titanList = CC2cash.titanList+1;//titan登録
		
	}
	
	public virtual IEnumerator  Start(){
		animation.CrossFade("wark2");//----初期のみ排気が初期姿勢を感知できるから
		// init must run before the loop, because the loop condition reads CTWcash and the body
		// reads CTHoCash, bodyAE and myTrans.
		init();//初期設定
		conAnime();//アニメ設定
		stageLv();//ステージ進行段階で設定
		while(!CTWcash.hitWeekFlg){//week当たり判定
			
			if(taracePlayerFlg)
				DerectionCon();
			
			// attackFlg is recomputed each pass, so other code sees the state from at most one
			// pass ago.
			if(isAttack())
				attackFlg = true;
			else
				attackFlg = false;
			
			if(name=="50"){//上方のタイタンの特殊攻撃
				if(animation.IsPlaying("roring")){
					rigidbody.isKinematic = true;
					// Timeline: the titan turns kinematic, waits a third of the clip, enables the
					// BodyAE object for half the clip, then waits another half before the next
					// pass.
					yield return new WaitForSeconds(animation["roring"].length/3);
					bodyAE.active = true;
					yield return new WaitForSeconds(animation["roring"].length/2);
					bodyAE.active = false;
					rigidbody.isKinematic = false;
					yield return new WaitForSeconds(animation["roring"].length/2);
				}
			}
			
			if(animation.IsPlaying("headSliding")){//スライディング攻撃
				// Only a "70" titan with hissatu set, and then only for the one value in four that
				// Random.Range(0,4) returns, lunges: traceflg lets Update push it forward between
				// the two waits.
				if(name=="70" && hissatu && Random.Range(0,4)==1){//幻影は必殺時
					animation.CrossFade("hissatu");
					yield return new WaitForSeconds(animation["hissatu"].length/4);
					traceflg = true;
					yield return new WaitForSeconds(animation["hissatu"].length/4);
					bodyAE.active = true;
					yield return new WaitForSeconds(animation["headSliding"].length/5);
					bodyAE.active = false;
					traceflg = false;
					yield return new WaitForSeconds(animation["headSliding"].length/2);
					animation.CrossFade("wark2");
				}else if(name == "45"){//巨大は連撃
					bodyAE.active = true;
					yield return new WaitForSeconds(animation["headSliding"].length/3);
					bodyAE.active = true;
					yield return new WaitForSeconds(animation["headSliding"].length/2);
					bodyAE.active = false;
				}else{
					yield return new WaitForSeconds(animation["headSliding"].length/3);
					bodyAE.active = true;
					yield return new WaitForSeconds(animation["headSliding"].length/5);
					bodyAE.active = false;
					yield return new WaitForSeconds(animation["headSliding"].length/2);
				}
			}
			
			// While the hold reports a caught player, the body is kinematic for 1.5 s + 3 s and
			// the walk step below is skipped.
			if(CTHoCash.cathPlayerFlg){//プレイヤーが引っかかったらストップ
				rigidbody.isKinematic = true;
				yield return new WaitForSeconds(1.5f);
				if(name != "50")//盾食らいの演出
					animation.CrossFade("maepaku",1);//後定形化させることで威力なしに
				else
					animation.CrossFade("uepaku",1);//タイタン？
				yield return new WaitForSeconds(3);
				animation.CrossFade("wark2");//待機状態に戻す
				rigidbody.isKinematic = false;//動けるように
			}else{
				// The titan moves forward by speed units per second only when no attack clip is
				// playing.
				if(!isAttack())
					myTrans.Translate(new Vector3(0,0,speed*Time.deltaTime));
			}
			eriaFix();
			yield return new WaitForSeconds(0.01f);
		}
		
		deadFlg = true;
		CTHoCash.titanDeadFlg = true;//Holdにdeadだと伝える
		myTrans.rigidbody.drag = 1;//死亡と同時に止まるように
		myTrans.rigidbody.constraints = RigidbodyConstraints.None;
		animation["down"].wrapMode = WrapMode.Once;
		animation.CrossFade("down",1);
		titanListCon();
		yield return new WaitForSeconds(2);
		myTrans.rigidbody.isKinematic = false;//倒したら動くこともできるように
		// name must parse as an integer or int.Parse throws here.
		CC2cash.point = CC2cash.point + int.Parse(name);//pointにスコアをプラスする
		
		SkinnedMeshRenderer rootObj = (SkinnedMeshRenderer)myTrans.GetComponentInChildren(typeof(SkinnedMeshRenderer));//onTriggerがチルドレンにあるのでチルドレン方向で探す。
		rootObj.material.shader = Shader.Find ("Transparent/Diffuse");
		// Alpha drops 0.05 per 0.1 s, so an opaque material fades in roughly 18 steps, about 1.8
		// s.
		while(rootObj.material.color.a > 0.1f){
			Color color = rootObj.material.color;
			color.a -= 0.5f*0.1f;
			rootObj.material.color = color;
			yield return new WaitForSeconds(0.1f);
		}
		Destroy(gameObject);
	}
	
	public virtual void  Update(){
		if(traceflg){
			// Fixed lunge of 25 units per second, independent of speed.
			myTrans.Translate(new Vector3(0,0,25*Time.deltaTime));
		}
	}
	
	public virtual void  init(){//初期化
		playerPos = GameObject.FindGameObjectWithTag("Player").transform;
		myTrans = transform;
		CTWcash = (ConTitanWeek)myTrans.GetComponentInChildren(typeof(ConTitanWeek));
		CTHoCash = (ConTitanHold)myTrans.GetComponentInChildren(typeof(ConTitanHold));
		bodyAE = transform.FindChild("Armature").FindChild("Root").FindChild("Body_upr1").FindChild("BodyAE").gameObject;
		bodyAE.active = false;
	}
	
	
	public virtual void  DerectionCon(){//タイタン追跡
		// rotSpeed is the Slerp fraction per call, so 1.0 snaps straight to the player and 0.1
		// closes a tenth of the gap each pass.
		myTrans.rotation = Quaternion.Slerp(myTrans.rotation,Quaternion.LookRotation(playerPos.position - myTrans.position),rotSpeed);
		var quaternion = myTrans.rotation;//回転制御
		// Zeroing the z and then the x component keeps the turn to yaw only, so the body does not
		// tip toward a player above or below it.
		quaternion.z = 0;
		myTrans.rotation = quaternion;
		var quaternion2 = myTrans.rotation;
		quaternion2.x = 0;
		myTrans.rotation = quaternion2;
	}
	

	public virtual void  OnTriggerStay(Collider c){//プレイヤー当たり判定
		if(c.tag == "Player")
			taracePlayerFlg = true;
	}
	
	public virtual void  OnTriggerExit(Collider c){
		if(c.tag == "Player")
			taracePlayerFlg = false;
	}
	
	public virtual void  conAnime(){//初期設定
		animation["asimoto"].wrapMode = WrapMode.Once;
		animation["maepaku"].wrapMode = WrapMode.Once;
		animation["humituke"].wrapMode = WrapMode.Once;
		animation["tyuudan"].wrapMode = WrapMode.Once;
		animation["joudan"].wrapMode = WrapMode.Once;
		animation["headSliding"].wrapMode = WrapMode.Once;
		if(name == "50"){
			animation["uepaku"].wrapMode = WrapMode.Once;
			animation["roring"].wrapMode = WrapMode.Once;
		}else if(name == "70")
			animation["hissatu"].wrapMode = WrapMode.Once;
	}
	
	public virtual void  conAnimeSpeed(){
		animation["maepaku"].speed = animeSpeed;
		animation["asimoto"].speed = animeSpeed;
		animation["tyuudan"].speed = animeSpeed;
		if(name != "45")
			animation["humituke"].speed = animeSpeed;
		if(name != "70")
			animation["joudan"].speed = animeSpeed;
		if(name == "50")
			animation["uepaku"].speed = animeSpeed;
	}
	
	public virtual bool isAttack(){//攻撃していなければ移動
		// Any of these one-shot clips counts as an attack; the "50" variant also counts uepaku and
		// roring.
		if(animation.IsPlaying("asimoto") || animation.IsPlaying("maepaku") || animation.IsPlaying("humituke") || animation.IsPlaying("tyuudan") || animation.IsPlaying("joudan") || animation.IsPlaying("headSliding"))
			return true;
		else if(name == "50" )
			if(animation.IsPlaying("uepaku") || animation.IsPlaying("roring")){
				return true;
			}
		return false;
	}
	
	
	public virtual void  titanListCon(){
		CC2cash.titanList = CC2cash.titanList - 1;//最大num数値を計算
		// Clamped so extra calls never drive the counter below zero.
		if(CC2cash.titanList <= 0)//０到達時
			CC2cash.titanList = 0;
	}
	
	public virtual void  eriaFix(){
		// Clamps the titan to x in [-195, 195] and z in [-95, 295]; for example z = 300 becomes
		// 295.
		if(myTrans.position.z < -95){
			var vec = myTrans.position;
			vec.z = -95;
			myTrans.position = vec;
		}else if(myTrans.position.z > 295){
			var vec1 = myTrans.position;
			vec1.z = 295;
			myTrans.position = vec1;
		}
		
		if(myTrans.position.x < -195){
			var vec2 = myTrans.position;
			vec2.x = -195;
			myTrans.position = vec2;
		}else if(myTrans.position.x > 195){
			var vec3 = myTrans.position;
			vec3.x = 195;
			myTrans.position = vec3;
		}
	}
	
	public virtual void  statusSetting(int m_sp, float m_rot){
		
		// Integer Random.Range excludes its upper bound, so m_sp = 4 yields a speed of 1 to 3; the
		// float range includes both ends.
		speed = Random.Range(1,m_sp);//ステージごとに値大自
		rotSpeed =  Random.Range(0.01f,m_rot);
	}
	
	public virtual void  stageLv(){//ステージ
				
		// The scene name must be numeric. Example: scene "12" matches the >= 11 branch, giving
		// speed 1 to 10 and rotSpeed 0.01 to 0.3. Below 1, speed and rotSpeed keep their inspector
		// values.
		var levelName = int.Parse(Application.loadedLevelName);
		
		if(levelName >= 40){
			speed = Random.Range(20,41);//ステージごとに値大自
			rotSpeed =  Random.Range(0.6f,1.0f);
		}else if(levelName >= 30){
			speed = Random.Range(10,31);//ステージごとに値大自
			rotSpeed =  Random.Range(0.5f,1.0f);
		}else if(levelName >= 21){
			statusSetting(18,0.5f);
		}else if(levelName >= 16){
			statusSetting(15,0.4f);
		}else if(levelName >= 11){
			statusSetting(11,0.3f);
		}else if(levelName >= 5){
			statusSetting(8,0.2f);
		}else if(levelName >= 3){
			statusSetting(6,0.15f);
		}else if(levelName >= 1){
			statusSetting(4,0.1f);
		}
		
		// Applied after the stage branches, so a "45" titan always gets these stats whatever the
		// stage.
		if(name == "45"){
			speed = Random.Range(20,51);//ステージごとに値大自
			rotSpeed =  Random.Range(0.7f,1.0f);
		}
		
		
	}

}

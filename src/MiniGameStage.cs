/*
 * Runs a timed mini-game stage. Awake turns stored upgrade levels and difficulty into life, goal
 * and other stats, disables one of two stage objects, and picks random lighting and fog. The Start
 * coroutine caches scene objects, then loops: it counts goal down, raycasts each touch against
 * layer 8 to drive the on-screen stick and jump button, picks jump or idle animations from the
 * grounded state, and clamps the player inside a box. Once life or goal reaches zero, checkGameEnd
 * clears loopFlg, and the coroutine plays a win or lose pose and music, fades in a black object,
 * and calls sceneChange to save points and progress in PlayerPrefs and load the next scene. Other
 * helpers load prefabs from Resources for enemies, stages, controllers and music, keyed by stage
 * number or stored settings.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MiniGameStage : MonoBehaviour {

	/// <summary>
	/// While false, each touch ray starts at that touch's screen position; while true, rays start
	/// at touchPos instead. It is reset to false when no touch is down and whenever the stick is
	/// dragged.
	/// </summary>
	public bool oneTopFlg = false;
	public Ray ray; 
	public RaycastHit hit;
	public Vector3 touchPos;
	
	public GameObject GUI_CharaCon;//操作コントローラーゲームオブジェクト
	public Vector3 GUI_CharaConPos;//操作コントローラーポジション
	
	public GameObject GUI_CameraCon;//カメラ操作コントローラーゲームオブジェクト
	public Vector3 GUI_CameraConPos;//カメラ操作コントローラーポジション
	
	public bool btJump = false;
	/// <summary>
	/// Receives speed and jumpSpeed from spd_jmpFix and canJump on a jump press; its
	/// character.isGrounded decides between the jump and idle animations.
	/// </summary>
	CameraRelativeControl CRCchash;//スピードアップ処理のためのキャッシュ
	GameObject chara;
	Transform playerTrans;//プレイヤー用トランスフォームキャッシュ(ポジション)
	public bool btAttack;//攻撃フラグ
	public Transform cameraPivot;//視点
	private float tapTime;//ダブルタップの判別時間
	bool dobleTapFlg;
	bool oneTapFlg;
	private float attackLag=0.01f;
	private bool attackLagFlg;
	public bool loopFlg = true;
	public int life = 20;//ライフ
	public int guss;//ガスの量
	public int blade;//ブレードの残量
	/// <summary>
	/// Upper bound on the regular enemy count in outEnemy; maxEnemyFix sets it from the stage
	/// number.
	/// </summary>
	public int titanList = 1;//現在のエネミーの数
	GameObject curten;
	TextMesh tmLife;
	public int point;
	public int atlLv = 1;
	GameObject bgm;
	private bool dashFlg;//ダッシュフラグ
	private bool dashSwFlg;//ダッシュスイッチフラグ
	private float dashJudgeTime;//ダッシュ判定時間スイッチ
	private CharacterController character;
	public int charaState = 1;
	
	/// <summary>
	/// Drops by 30 per second in the Start loop, so the 3500 set for difficulty 2 lasts about 117
	/// seconds. Stage 70 adds 1000, giving 4500 / 30 = 150 seconds.
	/// </summary>
	public float goal = 1000;//ゴールカウンター
	
	
	/// <summary>
	/// statusFix and gameLvCon both assign fields outright, so they run before the stage-70 bonus;
	/// otherwise the bonus would be overwritten. If gameLV is not 1 to 3, goal keeps its field
	/// value of 1000 before any bonus.
	/// </summary>
	public virtual void  Awake (){
		charaState = PlayerPrefs.GetInt("charaSelect",1);
		charaState = 1;
		statusFix();
		bgm = GameObject.Find("BGM");
		int currentStage = PlayerPrefs.GetInt("currentStage",1);
		gameLvCon();//ゲームの難易度で増減
		if( currentStage == 70 ){//ランダムステージ
			goal = goal + 1000;
			GameObject.Find("MiniGame_lv1").SetActiveRecursively(false);
		}else{
			GameObject.Find("MiniGame_lv2").SetActiveRecursively(false);
		}
		
		// Called last, so the lighting and fog choice can force the rainy setup for stage 70.
		timeChangeScene(currentStage);//時間帯ごとに切り分け
	}
	
	
	
	public virtual IEnumerator Start (){
		
		touchPos = new Vector3(0,0,0);
		GUI_CharaCon = GameObject.Find("GUI_Con");
		GUI_CharaConPos = GUI_CharaCon.transform.position;
		
		GUI_CameraCon =  GameObject.Find("GUI_CameraRot");
		GUI_CameraConPos = GUI_CameraCon.transform.position;
		
		tmLife = (TextMesh)GameObject.Find("GUI_Life").GetComponent("TextMesh");
		CRCchash = (CameraRelativeControl)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(CameraRelativeControl));
		chara = GameObject.FindGameObjectWithTag("Chara");
		
		curten = GameObject.Find("Black");
		// Kept hidden until the end-of-game fade turns it back on.
		curten.active = false;
		
		character = (CharacterController)GameObject.FindGameObjectWithTag("Player").GetComponent(typeof(CharacterController));
			
		// bgm was found in Awake; a stored volume of 0 mutes it for this stage.
		if(PlayerPrefs.GetInt("bgmVolume",1) == 0){
				bgm.audio.volume = 0;
		}

		playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
		
		// ClampForever holds the salute and down clips on their last frame after the game ends,
		// instead of looping or snapping back.
		chara.animation["keirei"].wrapMode = WrapMode.ClampForever;
		chara.animation["down"].wrapMode = WrapMode.ClampForever;
		chara.animation["down"].speed = 0.7f;
		
		yield return new WaitForSeconds(0.1f);
		
		// Runs after the short wait and writes speed and jump values for the current charaState
		// into CRCchash.
		charaParam();
		
		while(loopFlg){
			
			// Scaled by deltaTime, so the countdown follows real time even though the loop sleeps
			// about 0.01 s per pass. The clamp keeps the label at 0 and lets checkGameEnd see goal
			// <= 0.
			goal = goal - 30 * Time.deltaTime;
			if(goal < 0)goal=0;
			tmLife.text = "Life:" + life + " Time:" + (int)goal;
			// With no finger down, the stick and the camera pad snap back to their cached start
			// positions and the jump latch is released.
			if(Input.touchCount == 0){
				oneTopFlg = false;
				GUI_CharaCon.transform.position = GUI_CharaConPos;
				GUI_CameraCon.transform.position = GUI_CameraConPos;
				btJump = false;
			}
			
			int i = 0;
			int nCnt = Input.touchCount;
			while(nCnt > i){
				Touch touch = Input.GetTouch(i);
				
				// Inside this loop touchCount is at least 1, so the ray source depends only on
				// oneTopFlg.
				if( Input.touchCount >= 1 && !oneTopFlg)
					ray = Camera.main.ScreenPointToRay(touch.position);
				else
					ray = Camera.main.ScreenPointToRay(touchPos);  
				
				// Only colliders on layer 8 within 100 units can be hit, so the ray reaches the
				// on-screen controls and not the world.
				int layerMask = 1 << 8;
				
				if(Physics.Raycast(ray, out hit, 100,layerMask)){
        			// Dragging the stick marks PosReset as touched, moves the stick under the
        			// finger within 2 units of its start, and plays the walk clip.
        			if(hit.transform.gameObject.name == "GUI_Con"){
        				((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = true;
						slideOffset(GUI_CharaConPos,2);
        				chara.animation.CrossFade("work");
        			}  
        			
        			// btJump latches so a held finger triggers one jump. It clears when that touch
        			// ends over the button or when all touches lift.
        			if(hit.transform.gameObject.name == "GUI_Jump" && !btJump){
						CRCchash.canJump = true;
						if(!chara.animation.IsPlaying("jumpAttack")){
							// Id 6 uses Play, which switches at once, while every other id blends
							// with CrossFade.
							if(charaState == 6){
								chara.animation.Play("jump");
							}else{
								chara.animation.CrossFade("jump");
							}
						}
						btJump = true;
							
				    }
				    
				    // The ended or cancelled phase is matched against the control this same ray
				    // hit, so lifting off the stick returns to idle unless a jump is playing.
				    if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				    	if(hit.transform.gameObject.name == "GUI_Con"){
							((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = false;
							if(!chara.animation.IsPlaying("jump")){
								chara.animation.CrossFade("idol");
							}
							
						}else if(hit.transform.gameObject.name == "GUI_Jump"){
							btJump = false;
							oneTapFlg = false;
						}
						
					}
				}
				i++;
			}
			
			// Runs every pass: an airborne player keeps the jump clip, and a grounded player that
			// is not walking returns to idle.
			if( !CRCchash.character.isGrounded ){
				if(charaState == 6){
					chara.animation.Play("jump");
				}else{
					chara.animation.CrossFade("jump");
				}
			}else if(!chara.animation.IsPlaying("work")){
				chara.animation.CrossFade("idol");
			}
			
			checkGameEnd();
			playerPosArie();
			yield return new WaitForSeconds(0.01f);
		}
		
		// Refreshes the label once more after the loop so the final life and time stay shown
		// during the ending.
		tmLife.text = "Life:" + life + " Time:" + (int)goal;
		yield return new WaitForSeconds(2);
		// Life alone decides the outcome: running out of time with life above 0 counts as a win.
		if(life <= 0){
			changeBgm();
			chara.animation.CrossFade("down");
		}else{
			changeBgm();
			chara.animation.CrossFade("keirei");
		}
		yield return new WaitForSeconds(1.5f);
		
		curten.active = true;
		
		// Alpha rises by 0.6 per second of deltaTime, checked every 0.05 s, so a fade from alpha 0
		// takes about 1.7 seconds.
		while( curten.renderer.material.color.a < 1 ){
			Color color = curten.renderer.material.color;
			color.a += 0.6f*Time.deltaTime;
			curten.renderer.material.color = color;
			yield return new WaitForSeconds(0.05f);
		}
		Resources.UnloadUnusedAssets();
		sceneChange();
	}
	
	/// <summary>
	/// The back key only leaves the stage when no finger is on the screen. The tutorial returns to
	/// the title, and every other scene returns to level select.
	/// </summary>
	public virtual void Update (){
		if(Application.platform == RuntimePlatform.Android){//Androidのみの実装でバック操作
			if(Input.GetKey(KeyCode.Escape)){
				if(Input.touchCount == 0){
						Resources.UnloadUnusedAssets();
					if(Application.loadedLevelName == "tutrial"){	
						Application.LoadLevel("title");
					}else{
						Application.LoadLevel("selectLv");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the hit object (the stick) to the hit point's x and y, keeping its z, then clamps each
	/// axis to m_offset ± m_max. Example: offset (0,0), max 2, hit at (3,-1) gives (2,-1).
	/// </summary>
	public virtual void  slideOffset ( Vector3 m_offset ,   int m_max  ){
		hit.transform.position = new Vector3(hit.point.x, hit.point.y, hit.transform.position.z);
		oneTopFlg = false;
		
		if(hit.transform.position.y <= m_offset.y - m_max){
			Vector3 pos = hit.transform.position;
			pos.y = m_offset.y - m_max;
			hit.transform.position = pos;
		}
		if(hit.transform.position.y >= m_offset.y + m_max){
			Vector3 pos = hit.transform.position;
			pos.y = m_offset.y + m_max;
			hit.transform.position = pos;
		}
		if(hit.transform.position.x <= m_offset.x - m_max){
			Vector3 pos = hit.transform.position;
			pos.x = m_offset.x - m_max;
			hit.transform.position = pos;
		}
		if(hit.transform.position.x >= m_offset.x + m_max){
			Vector3 pos = hit.transform.position;
			pos.x = m_offset.x + m_max;
			hit.transform.position = pos;
		}
	}
		
	/// <summary>
	/// While dobleTapFlg is set, tapTime falls by 0.1 per second. At the 0.02 floor both tap flags
	/// clear, so going from 0.05 to 0.02 takes 0.3 s.
	/// </summary>
	public virtual void  doubleTap (){
		
		if(dobleTapFlg){
			tapTime -= 0.1f*Time.deltaTime;
		}
		
		
		if( tapTime <= 0.02f ){
			tapTime = 0.02f;
			dobleTapFlg = false;
			oneTapFlg = false;
		}
	}
		
		
	/// <summary>
	/// playerDash sets dashJudgeTime to 0.03, and at 0.1 per second that window closes after 0.3 s,
	/// clearing dashFlg.
	/// </summary>
	public virtual void  doubleTapDash (){
		
		if(dashFlg){
			dashJudgeTime -= 0.1f*Time.deltaTime;
		}
		
		
		if( dashJudgeTime <= 0 ){
			dashJudgeTime = 0;
			dashFlg = false;
		}
	}
	
	/// <summary>
	/// Clearing loopFlg ends the Start loop after the current pass, and releasing PosReset stops
	/// stick input.
	/// </summary>
	public virtual void  checkGameEnd (){
		if(life <= 0 || goal <= 0){
			loopFlg = false;
			((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = false;
		}
	}
	
	/// <summary>
	/// The tutorial adds the earned points to the stored total without calling Save. Elsewhere, a
	/// loss only shrinks the stored total through pointChange, and a win records progress and adds
	/// the points.
	/// </summary>
	public virtual void sceneChange(){
		
		if(Application.loadedLevelName == "tutrial"){	
			Application.LoadLevel("title");
			int tmp = point + PlayerPrefs.GetInt("point",0);
			PlayerPrefs.SetInt("point",tmp);
		}else{
			if(life <= 0){
				pointChange();
				PlayerPrefs.Save();
				Application.LoadLevel("selectLv4");
			}else{
				int current = PlayerPrefs.GetInt("currentStage");
				int recode = PlayerPrefs.GetInt("clearStage",0);
					
				// clearStage only moves upward: a stored value higher than the current stage is
				// kept.
				if( recode <= current ){
					PlayerPrefs.SetInt("clearStage",current);
				}
				
				
				//獲得ポイントを保存
				int tmp = point + PlayerPrefs.GetInt("point",0);
				PlayerPrefs.SetInt("point",tmp);
				PlayerPrefs.Save();
				Application.LoadLevel("selectLv4");
			}
		}
	}
	
	//ステータスの適応
	public virtual void statusFix(){
		// Each upgrade level above 1 adds 10, so lvLife 3 gives 100 + 2 × 10 = 120 life. Blade and
		// gas follow the same rule.
		life = 100+((PlayerPrefs.GetInt("lvLife",1)-1)*10);
		atlLv = PlayerPrefs.GetInt("lvAtk",1);
		blade = 100+((PlayerPrefs.GetInt("lvBlade",1)-1)*10);
		guss = 100+((PlayerPrefs.GetInt("lvGas",1)-1)*10);
	}
	//BGM
	public virtual void changeBgm(){
		
		// Replaces the stage music with the lose or win track according to life.
		Destroy(bgm);
		
		if(life <= 0){
			Instantiate(Resources.Load("BGM_lose", typeof(GameObject)));
		}else{
			Instantiate(Resources.Load("BGM_win", typeof(GameObject)));
		}
	}
	
	//プレイヤーのダッシュ
	public virtual void playerDash(){
		
		// The first call arms dashFlg and opens a 0.03 judge window. A call while dashFlg is armed
		// resets cameraPivot's rotation. Both branches set dashSwFlg, which is not cleared here,
		// and each branch requires it to be false.
		if(dashFlg && !dashSwFlg){
			cameraPivot.rotation = Quaternion.identity;
			dashFlg = false;
			dashSwFlg = true;
		}else if(!dashFlg && !dashSwFlg){
			dashFlg = true;
			dashSwFlg = true;
			dashJudgeTime = 0.03f;
		}
	}
	
	/// <summary>
	/// Only ids 2 to 9 and 11 to 14 load a prefab. The loaded model replaces the Chara-tagged
	/// object, sits under the Player at local zero with its y rotation zeroed, and ids 4 and 5 are
	/// raised 0.25.
	/// </summary>
	public virtual void charaSelect(){
		//charaid2番以上だったら、Bodyと髪色変更
		if(charaState > 1){
			//入っているオブジェクトを消す
			GameObject.FindGameObjectWithTag("Chara").SetActiveRecursively(false);
			GameObject tmp = null;
			
			if(charaState == 2){
				tmp = Instantiate(Resources.Load("chara/Mikasa", typeof(GameObject))) as GameObject;
			}else if(charaState == 3){
				tmp = Instantiate(Resources.Load("chara/Almin", typeof(GameObject))) as GameObject;
			}else if(charaState == 4){
				tmp = Instantiate(Resources.Load("chara/Veltlt", typeof(GameObject))) as GameObject;
			}else if(charaState == 5){
				tmp = Instantiate(Resources.Load("chara/Liner", typeof(GameObject))) as GameObject;
			}else if(charaState == 6){
				tmp = Instantiate(Resources.Load("chara/Rivai", typeof(GameObject))) as GameObject;
			}else if(charaState == 7){
				tmp = Instantiate(Resources.Load("chara/Ani", typeof(GameObject))) as GameObject;
			}else if(charaState == 8){
				tmp = Instantiate(Resources.Load("chara/Kurisuta", typeof(GameObject))) as GameObject;
			}else if(charaState == 9){
				tmp = Instantiate(Resources.Load("chara/Yumiru", typeof(GameObject))) as GameObject;
			}else if(charaState == 11){
				tmp = Instantiate(Resources.Load("chara/Almin_lv2", typeof(GameObject))) as GameObject;
			}else if(charaState == 12){
				tmp = Instantiate(Resources.Load("chara/Eren_lv2", typeof(GameObject))) as GameObject;
			}else if(charaState == 13){
				tmp = Instantiate(Resources.Load("chara/Mikasa_lv2", typeof(GameObject))) as GameObject;
			}else if(charaState == 14){
				tmp = Instantiate(Resources.Load("chara/Rivai_lv2", typeof(GameObject))) as GameObject;
			}
			GameObject parent = GameObject.FindGameObjectWithTag("Player");
			tmp.transform.parent = parent.transform;
			tmp.transform.localPosition = Vector3.zero;
			Vector3 charaRot = tmp.transform.localEulerAngles;
			charaRot.y = 0;
			tmp.transform.localEulerAngles = charaRot;
			
			if(charaState == 4 || charaState == 5){
				
				Vector3 pos = tmp.transform.localPosition;
				pos.y = 0.25f;
				tmp.transform.localPosition = pos;
			}
		}
	}
	
	//キャラ事に異なる速度、ジャンプを振り分け
	public virtual void charaParam(){
		if(charaState == 1){
			spd_jmpFix(7,33);
		}else if(charaState == 2){
			spd_jmpFix(10,36);
		}else if(charaState == 3){
			spd_jmpFix(6,30);
		}else if(charaState == 4){
			spd_jmpFix(9,38);
		}else if(charaState == 5){			
			spd_jmpFix(8,35);
		}else if(charaState == 6){
			spd_jmpFix(15,36);
		}else if(charaState == 7){
			spd_jmpFix(9,35);
		}else if(charaState == 8){	
			spd_jmpFix(6,30);
		}else if(charaState == 9){
			spd_jmpFix(7,33);
		}else if(charaState == 11){
			spd_jmpFix(8,35);
		}else if(charaState == 12){
			spd_jmpFix(9,36);
		}else if(charaState == 13){
			spd_jmpFix(12,36);
		}else if(charaState == 14){
			spd_jmpFix(17,39);
		}		
	}
	
	public virtual void spd_jmpFix(int m_spd, int m_jump){
		CRCchash.speed = m_spd;
		CRCchash.jumpSpeed = m_jump;
	}
		
	public virtual bool  isJumping (){
		return chara.animation.IsPlaying("jumpAttack") || chara.animation.IsPlaying("jump");
	}
	
	/// <summary>
	/// The stage number picks the prefab by band: 0 to 7 and negatives load the first stage, 8 to
	/// 14 the second, and so on up to 35 and above.
	/// </summary>
	public virtual void createStage(int m_lv){
		if(m_lv >= 35){
			Instantiate(Resources.Load("stage/Stage6th", typeof(GameObject)));
		}else if(m_lv >= 28){	
			Instantiate(Resources.Load("stage/Stage5th", typeof(GameObject)));
		}else if(m_lv >= 21){	
			Instantiate(Resources.Load("stage/Stage4th", typeof(GameObject)));
		}else if(m_lv >= 15){	
			Instantiate(Resources.Load("stage/Stage3rd", typeof(GameObject)));
		}else if(m_lv >= 8){	
			Instantiate(Resources.Load("stage/Stage2nd", typeof(GameObject)));
		}else if(m_lv >= 0){	
			Instantiate(Resources.Load("stage/Stage1st", typeof(GameObject)));
		}else{
			
			Instantiate(Resources.Load("stage/Stage1st", typeof(GameObject)));
		}
	}
	//再会OBJ
	public virtual void outEnemy (int m_stage){
		int current = gameLvEnemy();//ゲーム難易度ごとに増減
		if(current > titanList)current = titanList;
		current = spEnemyOut(m_stage,current);
		int rnd = 0;
		for(int i = 0; i < current; i++){
			// Random.Range with int bounds excludes the maximum, so rnd is 1 to 100. For stages 11
			// to 14, rnd > 40 covers 60 values.
			rnd = Random.Range(1,101);
			if(m_stage >= 15){
				if(rnd > 60){//60% - 100 31
					myInstantiate("enemy/lv1/9");
				}else if(rnd > 30){//30% - 60  31
					// Range(1,3) returns 1 or 2, an even split between the two prefabs.
					rnd = Random.Range(1,3);
					if(rnd == 1){
						myInstantiate("enemy/lv1/6");
					}else{
						myInstantiate("enemy/lv2/6");
					}
				}else if(rnd > 15){//15% - 30 16
					rnd = Random.Range(1,3);
					if(rnd == 1){
						myInstantiate("enemy/lv2/4");
					}else{
						myInstantiate("enemy/lv1b/4");
					}
				}else{//15%
					rnd = Random.Range(1,3);
					if(rnd == 1){
						myInstantiate("enemy/lv2/3");
					}else{
						myInstantiate("enemy/lv1b/3");
					}
				}
			}else if(m_stage >= 11){
				if(rnd > 40){//0-4 60%
					myInstantiate("enemy/lv1/6");
				}else if(rnd > 20){//5-8 20% 
					myInstantiate("enemy/lv2/4");
				}else{//8-9 20%
					myInstantiate("enemy/lv2/3");
				}
				
			}else if(m_stage >= 8){
				if(rnd > 70){//4-6 30%
					myInstantiate("enemy/lv1/6");
				}else if(rnd > 30){//7-9 40% 
					myInstantiate("enemy/lv1/4");
				}else{//1-3 30%
					myInstantiate("enemy/lv2/3");
				}
			}else if(m_stage >= 4){
				if(rnd > 70){//4-6 30%
					myInstantiate("enemy/lv1/4");
				}else{//7-9 70% 
					myInstantiate("enemy/lv1/3");
				}
			}else if(m_stage > 0){
				myInstantiate("enemy/lv1/3");
			}
		}
	}	
	
	public virtual void myInstantiate(string m_str){
		Instantiate(Resources.Load(m_str, typeof(GameObject)));
	}
	
	//ステージ特殊掛け合わせ敵
	public virtual int spEnemyOut (int m_stage ,   int m_current  ){
		int tmp;
		if(m_stage == 14){
			myInstantiate("enemy/lv1/9");
			--m_current;
		}else if(m_stage == 7){
			myInstantiate("enemy/lv1/6");
			--m_current;
		}else if(m_stage == 4){
			myInstantiate("enemy/lv1/4");
			--m_current;
		}else if(m_stage > 4){
			tmp = Random.Range(0,11);
			
			if(tmp == 1){
				myInstantiate("enemy/kikou/kikou9");
				--m_current;
			}else if(tmp == 2){
				myInstantiate("enemy/kikou/kikoub");
				--m_current;
			}
		}
		return m_current;
	}
	
	
	//特殊アイテム出現処理
	public virtual void outSPitem(int m_st){
		if(m_st == 41){
			Instantiate(Resources.Load("Keyword/siseru/KeyWordOBJ",typeof(GameObject)));
		}else if(m_st == 50){
			Instantiate(Resources.Load("Keyword/garouno/KeyWordOBJ",typeof(GameObject)));
		}
	}	
	
	/// <summary>
	/// Stage 1 gets 1 enemy; above that the limit rises in bands, so stage 25 gives 7 and 38 or
	/// higher gives 10. Stage 0 or below leaves titanList unchanged.
	/// </summary>
	public virtual void maxEnemyFix(int m_st){
		if(m_st == 1){
			titanList = 1;
		}else if(m_st >= 38){	
			titanList = 10;
		}else if(m_st >= 32){	
			titanList = 9;
		}else if(m_st >= 27){	
			titanList = 8;
		}else if(m_st >= 21){	
			titanList = 7;
		}else if(m_st >= 18){	
			titanList = 6;
		}else if(m_st >= 12){	
			titanList = 5;
		}else if(m_st >= 8){	
			titanList = 4;
		}else if(m_st >= 4){	
			titanList = 3;
		}else if(m_st >= 2){	
			titanList = 2;
		}
	}
	
	//プレイするゲーム難易度で敵の出現数補正
	public virtual int gameLvEnemy (){
		int retval= PlayerPrefs.GetInt("gameLV",2);//低いほど簡単
		if(retval == 3){
			retval = 4;
		}else if(retval == 2){
			retval = 3;
		}else{
			retval = 2;
		}
		
		return retval;
	}
	
	/// <summary>
	/// The local point shadows the field and holds the stored total. Integer division rounds the
	/// penalty down: 100 becomes 67 at difficulty 2, 75 at difficulty 1, and 50 otherwise.
	/// </summary>
	public virtual void pointChange(){
		int gameLv= PlayerPrefs.GetInt("gameLV",2);
		int point = PlayerPrefs.GetInt("point",0);
		//gameLvを参照してポイントを減算
		
		if(gameLv == 2){
			point = point - (point/3);
			PlayerPrefs.SetInt("point",point);
		}else if(gameLv == 1){
			point = point - (point/4);
			PlayerPrefs.SetInt("point",point);
		}else{
			point = point /2;
			PlayerPrefs.SetInt("point",point);
			
		}
	}
	
	//時間帯による、シーンチェンジ
	public virtual void timeChangeScene (int m_stg){
		// rnd is 1 to 10: 9 or 10 tints the ambient light warm, 8 greys it and swaps the sky
		// material, and 1 to 7 leave it as is. Stage 70 always takes the grey branch.
		int rnd = Random.Range(1,11);
		if(m_stg == 70){
		  rnd = 8;
		}
		
		if(rnd >= 9){//夜
			Color ambient = RenderSettings.ambientLight;
			ambient.r = 1;
			ambient.g = 0.9f;
			ambient.b = 0.65f;
			RenderSettings.ambientLight = ambient;
			
		}else if(rnd == 8){//雨
			Color ambient = RenderSettings.ambientLight;
			ambient.r = 0.5f;
			ambient.g = 0.5f;
			ambient.b = 0.5f;
			RenderSettings.ambientLight = ambient;
			
			materialChange("newskydoomd","sky_ground_ni",true);
		
		}
		// A second roll from 1 to 7, so fog turns on 1 time in 7.
		rnd = Random.Range(1,8);
		fogOut(rnd);
	}
	
	/// <summary>
	/// Fog starts 30 to 60 units away and ends 100 to 700 units away, both inclusive because the
	/// int maxima are exclusive.
	/// </summary>
	public virtual void fogOut(int m_rnd){
		if(m_rnd == 1){
			int tmp = Random.Range(30,61);
			RenderSettings.fogStartDistance = tmp;
			tmp = Random.Range(100,701);
			RenderSettings.fogEndDistance = tmp;
			RenderSettings.fog = true;
		}
	}
	
	public virtual void conModeFix(){
		int mode = PlayerPrefs.GetInt("conMode",1);
		// Mode 3 spawns its controller prefab, then shifts three UI objects by 1 unit on x, two
		// leftward and one rightward.
		if(mode == 3){
			Instantiate(Resources.Load("controller/Con_32", typeof(GameObject)));
			//UI位置補完
			float tmp = GameObject.Find("WE_bt").transform.position.x -1;
			Vector3 tmpPos = GameObject.Find("WE_bt").transform.position;
			tmpPos.x = tmp;
			GameObject.Find("WE_bt").transform.position = tmpPos;
			
			tmp = GameObject.Find("WE_Con").transform.position.x +1;
			tmpPos = GameObject.Find("WE_Con").transform.position;
			tmpPos.x = tmp;
			GameObject.Find("WE_Con").transform.position = tmpPos;
			
			tmp = GameObject.Find("WE_rot").transform.position.x - 1;
			tmpPos = GameObject.Find("WE_rot").transform.position;
			tmpPos.x = tmp;
			GameObject.Find("WE_rot").transform.position = tmpPos;
		}else if(mode == 2){
			Instantiate(Resources.Load("controller/Con_trans", typeof(GameObject)));
		}else{
			Instantiate(Resources.Load("controller/Con_normal", typeof(GameObject)));
		}
	
	}
	
	/// <summary>
	/// Checked in priority order: tutorial, stages 20 and 40, time 9 or above, then time 0. Any
	/// other time value keeps the current music.
	/// </summary>
	public virtual void stageBgm(int m_stg ,  int m_tmpTime ){
		if(Application.loadedLevelName == "tutrial"){
			stageBgmChange("BGM_tutrial");
		}
		else if(m_stg == 20 || m_stg == 40){//ボストーク
			stageBgmChange("BGM_boss");
		}
		else if(m_tmpTime >= 9){//夜
			stageBgmChange("BGM_twi");
		}else if(m_tmpTime == 0){
			stageBgmChange("BGM_night");
		}
		
	}
	
	public virtual void stageBgmChange(string m_str){
	
		Destroy( GameObject.Find("BGM") );
		// Keeping the clone in bgm lets changeBgm destroy this replacement at the end of the
		// stage.
		bgm = Instantiate(Resources.Load(m_str, typeof(GameObject))) as GameObject;
	}
	
	public virtual void playerPosArie (){
		
		// A drop below y 37 is pushed back to 37.4, just above the limit; x is clamped to 0..30
		// and z to 17..20.
		if(playerTrans.position.y < 37){
			Vector3 pos = playerTrans.position;
			pos.y = 37.4f;
			playerTrans.position = pos;
		}
		
		if(playerTrans.position.x < 0){
			Vector3 pos = playerTrans.position;
			pos.x = 0;
			playerTrans.position = pos;
		}else if(playerTrans.position.x > 30){
			Vector3 pos = playerTrans.position;
			pos.x = 30;
			playerTrans.position = pos;
		}
		
		if(playerTrans.position.z < 17){
			Vector3 pos = playerTrans.position;
			pos.z = 17;
			playerTrans.position = pos;
		}else if(playerTrans.position.z > 20){
			Vector3 pos = playerTrans.position;
			pos.z = 20;
			playerTrans.position = pos;
		}
		
	}
	
	public virtual void materialChange(string m_name ,  string m_mat ,  bool m_SKM ){
		SkinnedMeshRenderer SKM = null;
		GameObject cape = null;
		// Clones the loaded material, then gives it either to the first SkinnedMeshRenderer under
		// the named object or to that object's own renderer.
		Material mat = Instantiate(Resources.Load(m_mat, typeof(Material))) as Material;
		if(m_SKM){
			SKM = (SkinnedMeshRenderer)GameObject.Find(m_name).GetComponentInChildren(typeof(SkinnedMeshRenderer));
			SKM.material = mat;
		}else{
			cape = GameObject.Find(m_name);
			cape.renderer.material = mat;
		}
		
	}
	
	
	//難易度課で目的値を変更する
	public virtual void gameLvCon(){
		// Difficulty 1, 2 and 3 set goal to 2500, 3500 and 4500, which is about 83, 117 and 150
		// seconds at 30 per second. Other values leave goal unchanged.
		int gameLv= PlayerPrefs.GetInt("gameLV",2);//低いほど簡単
		if(gameLv == 1){
			goal = 2500;
		}else if(gameLv == 2){
			goal = 3500;
		}else if(gameLv == 3){
			goal = 4500;
		}
	}
	
	public virtual void Main (){
	}
}

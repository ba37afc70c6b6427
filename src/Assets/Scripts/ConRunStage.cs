/*
 * Runs one timed run stage. Awake reads saved preferences for stats, difficulty and stage, keeps
 * one of two stage layouts, and randomizes lighting and fog. Start is a coroutine that applies the
 * character's speed and jump, then loops until life or the remaining goal distance reaches zero.
 * Each pass it keeps a companion object trailing the player, counts the goal down, drags the
 * movement pad under touches and clamps the player inside the arena. It then swaps to win or lose
 * music, stores progress, fades a black curtain in and loads the next scene. The fields hit and
 * groundM are shared: the touch loop writes hit before slideOffset reads it, and Awake sets
 * groundM, which Update scrolls.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConRunStage : MonoBehaviour {
	/***シーン間通信用の変数***/
	
	//oneTopFlgはコントローラーを操作中かどうか
	public bool oneTopFlg = false;

	//コントローラー判定用のレイ
	public Ray ray;
	//コントローラー判定用のヒット情報
	public RaycastHit hit;

	//カメラ操作用タッチ座標
	public Vector3 touchPos = new Vector3(0,0,0);
	//キャラ移動用コントローラー
	public GameObject GUI_CharaCon;
	/// <summary>
	/// Rest position captured in Start; the pad snaps back here when no finger is down, and
	/// slideOffset clamps around it.
	/// </summary>
	public Vector3 GUI_CharaConPos;
	//カメラ用コントローラー
	public GameObject GUI_CameraCon;
	/// <summary>
	/// Rest position of the camera pad; it is only used to snap that pad back when no finger is
	/// down.
	/// </summary>
	public Vector3 GUI_CameraConPos;

	//ジャンプのフラグ
	public bool btJump = false; 

	//キャラコントローラキャッシュ
	private CameraRelativeControl CRCchash;
	private GameObject chara;

	/// <summary>
	/// Transform of the Player-tagged object; the companion follows it and playerPosArie clamps it.
	/// </summary>
	private Transform playerTrans;

	public bool btAttack = false;
	/// <summary>
	/// Counted down by doubleTap only while dobleTapFlg is set, with a floor of 0.02.
	/// </summary>
	private float tapTime;
	/// <summary>
	/// Set outside this class; playerDash resets its rotation to identity.
	/// </summary>
	public Transform  cameraPivot;
	
	/***以降キー入力に関する物***/
	private bool dobleTapFlg;
	private bool oneTapFlg;
	/// <summary>
	/// The Start loop runs while this is true; checkGameEnd clears it to begin the ending sequence.
	/// </summary>
	public  bool loopFlg = true;//離脱用
	//HP
	public int life = 20;
	//攻撃などにつかうガス
	public int guss;
	//刃の残量
	public int blade;
	//大型巨人の存在数
	public int titanList = 1;
	//最後の画面の暗転用
	private GameObject curten;
	/// <summary>
	/// Rewritten every loop pass with life and the remaining goal distance.
	/// </summary>
	private TextMesh tmLife;
	//得た得点
	public int point;
	//抜刀術レベルによって攻撃数が変わる
	public int atlLv = 1;
	//再生しているゲームのBGM調整用
	private GameObject bgm;
	/// <summary>
	/// Each branch of playerDash needs dashSwFlg false and sets it true.
	/// </summary>
	private bool dashFlg;
	private bool dashSwFlg;
	//ダッシュ時間計測用
	private float dashJudgeTime;
	private CharacterController character;
	//キャラの状態
	public int charaState = 1;
	private float attackLag = 0.01f;
	private bool attackLagFlg;
	/// <summary>
	/// Remaining distance in metres. gameLvCon sets it by difficulty, Awake can add 1000 to it, and
	/// the loop lowers it by 30 per second.
	/// </summary>
	public float goal = 5000;

	/// <summary>
	/// Transform of the Chara-tagged object, placed below and behind the player each pass.
	/// </summary>
	private Transform charaPos;
	/// <summary>
	/// Material whose texture offset Update scrolls.
	/// </summary>
	private Material groundM;

	void Awake(){
		// currentStage first holds the character choice and is then reused for the stage number.
		int currentStage = PlayerPrefs.GetInt ("charaSelect",1);
		charaState = currentStage;
		charaState = 1;
		statusFix ();
		bgm = GameObject.Find ("BGM");
		currentStage = PlayerPrefs.GetInt("currentStage", 1);
		// gameLvCon must run before the stage 50 bonus because it overwrites goal. For example,
		// difficulty 2 on stage 50 gives 5000 + 1000 = 6000.
		gameLvCon ();
		if (currentStage == 50) {
			materialChange("Ground","Grass (Hill)",false);
			if(PlayerPrefs.GetInt ("gameLV",2) != 1){
				goal += 1000;
			}
			GameObject.Find ("RunStage_lv1").SetActiveRecursively (false);
		} else {
			GameObject.Find ("RunStage_lv2").SetActiveRecursively (false);
		}
		// Read after materialChange, so on stage 50 it is the newly instantiated grass material
		// that scrolls.
		groundM = GameObject.Find ("Ground").renderer.material;
		timeChangeScene (currentStage);
		outSPitem (currentStage);
	}

	/***field ここまで***/
	/***Start関数***/
	IEnumerator Start () {
		touchPos = new Vector3(0,0,0);
		/***キー操作に必要な初期化***/
		GUI_CharaCon = GameObject.Find ("GUI_Con");
		GUI_CharaConPos = GUI_CharaCon.transform.position;
		GUI_CameraCon = GameObject.Find ("GUI_CameraRot");
		GUI_CameraConPos = GUI_CameraCon.transform.position;
		tmLife =(TextMesh)GameObject.Find ("GUI_Life").GetComponent(typeof(TextMesh));
		CRCchash  = (CameraRelativeControl)GameObject.FindGameObjectWithTag ("Player").GetComponent (typeof(CameraRelativeControl));
		chara = GameObject.FindGameObjectWithTag ("Chara");
		curten = GameObject.Find ("Black");
		// Hidden until the fade at the end of the run.
		curten.active = false;
		character = (CharacterController)GameObject.FindGameObjectWithTag ("Player").GetComponent (typeof(CharacterController));
		if(PlayerPrefs.GetInt("bgmVolume",1) == 0){
			bgm.audio.volume = 0;
		}
		playerTrans = GameObject.FindGameObjectWithTag ("Player").transform;
		charaPos = GameObject.FindGameObjectWithTag ("Chara").transform;
		///////////////////////////////////
		yield return new WaitForSeconds (0.1f);
		// Uses CRCchash, which is fetched above, so it has to follow the lookups.
		charaParam ();
		// WaitForSeconds(0.01) resumes on the next frame after the wait, so the goal drop is about
		// 30 per second. At 60 fps that is 0.5 per pass, and 5000 takes about 167 s.
		while(loopFlg){
			//サブキャラ統率用
			charaPos.position = playerTrans.position;
			Vector3 pos = charaPos.position;
			pos.z -= 1.5f;
			pos.y -= 1.5f;
			charaPos.position = pos;

			goal = goal - 30 * Time.deltaTime;
			if(goal < 0){
				goal = 0;
			}

			// The (int) cast truncates, so 4999.7 shows as 4999m.
			tmLife.text = "Life:"+ life+ " Goal:"+ (int)goal +"m";
			// With no finger down, both pads return to rest, the controller is released and the
			// jump flag clears.
			if(Input.touchCount == 0){
				oneTopFlg = false;
				GUI_CharaCon.transform.position = GUI_CharaConPos;
				GUI_CameraCon.transform.position = GUI_CameraConPos;
				btJump = false;
			}
			int nCnt = Input.touchCount;

			int i = 0;
			while(nCnt>i){
				Touch touch = Input.GetTouch(i);
				// While oneTopFlg is false, the ray comes from each touch; otherwise it comes from
				// touchPos, which this class only ever sets to the origin.
				if(Input.touchCount >= 1 && oneTopFlg == false){
				ray = Camera.main.ScreenPointToRay(touch.position);
				}else{
					ray = Camera.main.ScreenPointToRay(touchPos);
				}



			// 1 << 8 = 256, so the raycast hits only colliders on layer 8.
			int layerMask = 1 <<8;


				// Writes the hit field, which slideOffset reads, so slideOffset must only follow a
				// successful raycast.
				if( Physics.Raycast( ray, out hit,100 , layerMask))
				{
				//オフセット固定

				if(hit.transform.gameObject.name == "GUI_Con"){
						((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = true;
						//オフセット固定はタッチで
						
						slideOffset (GUI_CharaConPos,2);
					}

				}

				i++;
			}
			// The end check runs once per pass after all touches are handled; the player is then
			// clamped into the arena.
			checkGameEnd ();
			playerPosArie ();
			yield return new WaitForSeconds (0.01f);
		}//end of while throw brace
		//ゲームオーバー用ボード
		tmLife.text = "Life:"+ life+ " Goal:"+ (int)goal +"m";
		yield return new WaitForSeconds (2);

		// Both outcomes change the music, but only a surviving run on stage 50 at difficulty 2 or
		// higher sets the unlock key.
		if(life <= 0){
			changeBgm();
		}else{
			changeBgm();
			int flgA = PlayerPrefs.GetInt("currentStage",1);
			int flgB = PlayerPrefs.GetInt("gameLV",2);
			if(flgA == 50 && flgB >= 2){
				PlayerPrefs.SetInt("kurisutaUse",1);
				PlayerPrefs.Save();
			}
		}
		yield return new WaitForSeconds (1.5f);
		curten.active = true;


		// Alpha grows by 0.6 × the last frame's deltaTime per 0.05 s wait, so fade speed depends
		// on frame rate; at 60 fps each step adds about 0.01.
		while(curten.renderer.material.color.a < 1){
			Color color = curten.renderer.material.color;
			color.a += 0.6f * Time.deltaTime;
			curten.renderer.material.color = color;
			yield return new WaitForSeconds (0.05f);
		}
		Resources.UnloadUnusedAssets ();
		sceneChange ();
	}
	/*end of Start*/

	/*地面スクロールと戻るキー*/
	void Update(){
		// Lowers the ground texture's y offset by one unit per second of play, scrolling the
		// ground.
		Vector2 offset = groundM.mainTextureOffset;
		offset.y -= Time.deltaTime;
		groundM.mainTextureOffset = offset;
		// The Android back key is honoured only with no finger on the screen; the tutorial returns
		// to the title, and any other scene returns to selectLv.
		if(Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && Input.touchCount == 0){
			Resources.UnloadUnusedAssets ();
			if(Application.loadedLevelName == "tutrial"){
				Application.LoadLevel("title");
			}else{
				Application.LoadLevel("selectLv");
			}
		}
	}


	/// <summary>
	/// Moves the hit object to the hit point, keeping its own z, then clamps x and y into [m_offset
	/// − m_max, m_offset + m_max]. For example, with rest (0,0) and max 2, a hit at (3,−5) ends at
	/// (2,−2).
	/// </summary>
	public void slideOffset(Vector3 m_offset, int m_max){
		hit.transform.position = new Vector3(hit.point.x, hit.point.y, hit.transform.position.z);
		//minus
		oneTopFlg = false;
		// The negated comparisons also fire when a value equals a bound, which rewrites it to the
		// same number.
		if(!(hit.transform.position.y > (m_offset.y - m_max))){
			Vector3 pos = hit.transform.position;
			pos.y = m_offset.y - m_max;
			hit.transform.position = pos;
		}
		//max
		if(!(hit.transform.position.y < (m_offset.y + m_max))){
			Vector3 pos = hit.transform.position;
			pos.y = m_offset.y + m_max;
			hit.transform.position = pos;
		}
		
		if(!(hit.transform.position.x > (m_offset.x - m_max))){
			Vector3 pos = hit.transform.position;
			pos.x = m_offset.x - m_max;
			hit.transform.position = pos;
		}
		if(!(hit.transform.position.x < (m_offset.x + m_max))){
			Vector3 pos = hit.transform.position;
			pos.x = m_offset.x + m_max;
			hit.transform.position = pos;
		}
	}

	#region 計算系プログラム群

	/*--[数値操作系プログラム]--*/

	/*ダブルタップリセット*/
	public void doubleTap(){
		// At 0.1 per second, a tapTime of 0.05 reaches the 0.02 floor after 0.3 s, and then both
		// tap flags clear.
		if(dobleTapFlg){
			tapTime = tapTime - (0.1f * Time.deltaTime);
		}
		if(tapTime <= 0.02f){
			tapTime = 0.02f;
			dobleTapFlg = false;
			oneTapFlg =false;
		}
	}
	public void doubleTapDash(){
		// playerDash starts this at 0.03, so at 0.1 per second the dash window lasts 0.3 s.
		if(dashFlg){
			dashJudgeTime = dashJudgeTime - (0.1f * Time.deltaTime);
		}
		if(dashJudgeTime <= 0){
			dashJudgeTime = 0;
			dashFlg = false;
		}
	}




	/*--[システム系プログラム]--*/

	/*ゲーム終了判定*/
	public void checkGameEnd(){

		// Either condition ends the loop and releases both pads' PosReset touch state.
		if(life <= 0 || goal <= 0){
			loopFlg = false;
			((PosReset)GUI_CameraCon.GetComponent(typeof(PosReset))).touch = false;
			((PosReset)GUI_CharaCon.GetComponent(typeof(PosReset))).touch = false;
		}
	}
	
	public void sceneChange(){

		// The tutorial adds this run's points to the saved total; this path calls no Save.
		if(Application.loadedLevelName == "tutrial"){
			Application.LoadLevel("title");
			PlayerPrefs.SetInt("point",point + PlayerPrefs.GetInt("point",0));
		}else if(life <= 0){
		//残量以下でゲームオーバー	
			pointChange();
			PlayerPrefs.Save();
		Application.LoadLevel ("selectLv3");
		}else{
		int currentStage= PlayerPrefs.GetInt("currentStage");
		int clearStage = PlayerPrefs.GetInt ("clearStage",0);
		// clearStage only rises: it is written when the current stage is at least the stored
		// record.
		if(clearStage <= currentStage){
			PlayerPrefs.SetInt("clearStage",currentStage);
		}
		PlayerPrefs.SetInt("point",point + PlayerPrefs.GetInt("point",0));
		PlayerPrefs.Save();
		Application.LoadLevel ("selectLv3");
		}
	}

	/*ステータス設定*/
	public void statusFix(){
		// Each level above 1 adds 10; for example, lvLife 3 gives 100 + 20 = 120.
		life = 100+ ((PlayerPrefs.GetInt ("lvLife", 1) -1 ) * 10);
		atlLv = PlayerPrefs.GetInt ("lvAtk",1);
		blade = 100+ ((PlayerPrefs.GetInt ("lvBlade", 1) -1 ) * 10);
		guss = 100+ ((PlayerPrefs.GetInt ("lvGas", 1) -1 ) * 10);
	}

	/*勝敗BGMへの切り替え*/
	public void changeBgm(){
		// Destroys the current music object, then spawns the lose or win prefab; the bgm field is
		// not reassigned here.
		Object.Destroy (bgm);
		if(life <= 0){
			Object.Instantiate(Resources.Load("BGM_lose"));
		}else{
			Object.Instantiate(Resources.Load("BGM_win"));
		}
	}

	/*ダッシュ切り替え*/
	public void playerDash(){
		// The first call after reset either ends a running dash by levelling cameraPivot or starts
		// one with a 0.03 judge time.
		if(dashFlg == true && dashSwFlg == false){
			cameraPivot.rotation = (Quaternion.identity);
			dashFlg = false;
			dashSwFlg = true;

		}else if(dashFlg == false && dashSwFlg == false){
			dashFlg = true;
			dashSwFlg = true;
			dashJudgeTime = 0.03f;
		}
	}
	/*キャラ選択*/
	public void charaSelect(){
		// State 1 keeps the scene's Chara object. Other codes disable it and parent a prefab to
		// Player at the local origin with yaw zeroed. The local chara hides the field, so
		// isJumping still reads the original object.
		if(charaState> 1){
			GameObject.FindGameObjectWithTag("Chara").SetActiveRecursively(false);
			GameObject chara = null;
			if(charaState == 2){
				chara = (GameObject)Instantiate(Resources.Load("chara/Mikasa"));
			}else if(charaState == 3){
				chara = (GameObject)Instantiate(Resources.Load("chara/Almin"));
			}else if(charaState == 4){
				chara = (GameObject)Instantiate(Resources.Load("chara/Veltlt"));
			}else if(charaState == 5){
				chara = (GameObject)Instantiate(Resources.Load("chara/Liner"));
			}else if(charaState == 11){
				chara = (GameObject)Instantiate(Resources.Load("chara/Almin_lv2"));
			}else if(charaState == 12){
				chara = (GameObject)Instantiate(Resources.Load("chara/Eren_lv2"));
			}else if(charaState == 13){
				chara = (GameObject)Instantiate(Resources.Load("chara/Mikasa_lv2"));
			}

			GameObject playerOBJ = GameObject.FindGameObjectWithTag("Player");
			chara.transform.parent = playerOBJ.transform;
			chara.transform.localPosition = Vector3.zero;
			Vector3 rot = chara.transform.localEulerAngles;
			rot.y = 0;
			chara.transform.localEulerAngles = rot;
			if(charaState == 4 || charaState == 5){
				Vector3 pos = chara.transform.localPosition;
				pos.y = 0.25f;
				chara.transform.localPosition = pos;
			}
		}
	}

	/*キャラパラメータ固定*/
	public void charaParam(){
		// Maps each character code to its speed and jump values; an unlisted code leaves
		// CameraRelativeControl unchanged.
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
		}else if(charaState == 11){
			spd_jmpFix(8,35);
		}else if(charaState == 12){
			spd_jmpFix(9,36);
		}else if(charaState == 13){
			spd_jmpFix(12,36);
		}
	}
	/*キャラスピード ジャンプ力決定*/
	public void spd_jmpFix(int m_spd, int m_jump){
		CRCchash.speed = m_spd;
		CRCchash.jumpSpeed = m_jump;
	}

	/*キャラがジャンプ中か否か*/
	public bool isJumping(){
		// True while either jump animation plays on the object cached in Start.
		return chara.animation.IsPlaying ("jumpAttack") || chara.animation.IsPlaying ("jump");
	}

	/*ステージ生成*/
	public void createStage(int m_lv){
			// Thresholds are checked from the top down; for example, 20 fails ≥21 and loads
			// Stage3rd. Negative levels also load Stage1st.
			if(m_lv >= 35){
				Object.Instantiate(Resources.Load("stage/Stage6th"));
			}else if(m_lv >= 28){
				Object.Instantiate(Resources.Load("stage/Stage5th"));
			}else if(m_lv >= 21){
				Object.Instantiate(Resources.Load("stage/Stage4th"));
			}else if(m_lv >= 15){
				Object.Instantiate(Resources.Load("stage/Stage3rd"));
			}else if(m_lv >= 8){
				Object.Instantiate(Resources.Load("stage/Stage2nd"));
			}else if(m_lv >= 0){
				Object.Instantiate(Resources.Load("stage/Stage1st"));
			}else{
				Object.Instantiate(Resources.Load("stage/Stage1st"));
		}
	}

	/*巨人配置*/
	public void outEnemy(int m_stage){
		// The count is the difficulty count capped by titanList, minus any special spawns. For
		// example, difficulty 3 gives 4, a titanList of 3 caps it to 3, and stage 7's fixed
		// special leaves 2.
		int tempLeve = gameLvEnemy ();
		if(tempLeve > titanList){
			tempLeve = titanList;
		}
		tempLeve = spEnemyOut (m_stage,tempLeve);
		int temp = 0;
		for(int i=0; i< tempLeve;i++){
			 // Gives 1 to 100. For stages of 15 and up, >60 is 40%, 31–60 is 30%, 16–30 is 15% and
			 // the rest is 15%, each split evenly by Random.Range(1,3), which returns 1 or 2.
			 temp= Random.Range(1,101);
			if(m_stage >= 15){
				if(temp > 60){
					myInstantiate("enemy/lv1/9");
				}else if(temp > 30){
					temp = Random.Range(1,3);
					if(temp == 1){
						myInstantiate("enemy/lv1/6");
					}else{
						myInstantiate("enemy/lv2/6");
					}
				}else if(temp > 15){
					temp = Random.Range(1,3);
					if(temp == 1){
						myInstantiate("enemy/lv2/4");
					}else{
						myInstantiate("enemy/lv1b/4");
					}
				}else{
					temp = Random.Range(1,3);
					if(temp == 1){
						myInstantiate("enemy/lv2/3");
					}else{
						myInstantiate("enemy/lv1b/3");
					}
				}

			}else if(m_stage >= 11){
				if(temp > 40){
					myInstantiate("enemy/lv1/6");
				}else if(temp > 20){
					myInstantiate("enemy/lv2/4");
				}else{
					myInstantiate("enemy/lv2/3");
				}
			}else if(m_stage >= 8){
				if(temp > 70){
					myInstantiate("enemy/lv1/6");
				}else if(temp > 30){
					myInstantiate("enemy/lv1/4");
				}else{
					myInstantiate("enemy/lv2/3");
				}
			}else if(m_stage >= 4){
				if(temp > 70){
					myInstantiate("enemy/lv1/4");
				}else{
					myInstantiate("enemy/lv1/3");
				}
			}else if(m_stage > 0){
				// Stages of zero or below spawn nothing from this loop.
				myInstantiate("enemy/lv1/3");
			}
		}
	}

	public void myInstantiate(string m_str){
		Object.Instantiate(Resources.Load(m_str));
	}
	/*特殊な巨人の配置*/
	public int spEnemyOut(int m_stage, int m_current){
		// Stages 14, 7 and 4 always get one fixed enemy. Stages above 4 otherwise draw 0 to 10, so
		// each special has a 1 in 11 chance. The returned count is lowered by each spawn.
		if(m_stage == 14){
			myInstantiate("enemy/lv1/9");
			m_current--;
		}else if(m_stage == 7){
			myInstantiate("enemy/lv1/6");
			m_current--;
		}else if(m_stage == 4){
			myInstantiate("enemy/lv1/4");
			m_current--;
		}else if(m_stage > 4){
			int temp = Random.Range(0,11);
			if(temp == 1){
				myInstantiate("enemy/kikou/kikou9");
				m_current--;

			}else if(temp == 2){
				myInstantiate("enemy/kikou/kikoub");	
				m_current--;
			}
		}
		return m_current;
	}

	/*限られたステージでアイテム配置*/
	public void outSPitem(int m_st){
		if(m_st == 41){
			Object.Instantiate(Resources.Load("Keyword/siseru/KeyWordOBJ"));
		}else if(m_st == 50){
			Object.Instantiate(Resources.Load("Keyword/garouno/KeyWordOBJ"));
		}
	}

	/*指定した階層における大型巨人の存在数*/
	public void maxEnemyFix(int m_st){
		// Stages of zero or below leave titanList unchanged; for example, stage 25 gives 7.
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
			titanList =  3;
		}else if(m_st >= 2 ){
			titanList = 2;
		}
	}

	/*ゲーム設定難易度によって敵出現判定が変わるよ*/
	public int gameLvEnemy(){
		// Difficulty 3 gives 4 enemies, 2 gives 3, and any other value gives 2.
		int temp = PlayerPrefs.GetInt ("gameLV",2);
		if(temp == 3){
			temp = 4;
		}else if(temp == 2){
			temp = 3;
		}else{
			temp = 2;
		}
		return temp; 
	}

	/*得点変換プログラム*/
	public void pointChange(){
		// Integer division: at difficulty 2, 100 becomes 67; at 1, it becomes 75; at any other
		// value, it becomes 50. The caller saves.
		int gameLv = PlayerPrefs.GetInt ("gameLV",2);
		int savedPoint = PlayerPrefs.GetInt("point",0);	
		if(gameLv == 2){
			savedPoint = savedPoint - (savedPoint/3);
		PlayerPrefs.SetInt("point",savedPoint);
		}else if(gameLv == 1){
			savedPoint = savedPoint - (savedPoint/4);
		PlayerPrefs.SetInt("point",savedPoint);
		}else{
			PlayerPrefs.SetInt("point",savedPoint/2);
		}		
	}
	/*時間変換用関数*/
	public void timeChangeScene(int m_stg){
		// Draws 1 to 10: 9 or 10 (20%) gives warm light, 8 (10%) gives grey, and the rest keeps
		// the scene's ambient light. Fog then fires on a 1 in 7 draw.
		int temp = Random.Range(1,11);
		if(temp >= 9){
			Color tempC = RenderSettings.ambientLight;
			tempC.r = 1;
			tempC.g = 0.9f;
			tempC.b = 0.65f;
			RenderSettings.ambientLight = tempC;
		}else if(temp == 8){
			Color tempC = RenderSettings.ambientLight;
			tempC.r = 0.5f;
			tempC.g = 0.5f;
			tempC.b = 0.5f;
			RenderSettings.ambientLight = tempC;
		}
		temp = Random.Range(1,8);
		fogOut (temp);
	}


	/*ステージ天候霧有り無しやで*/
	public void fogOut(int m_rnd){
		// Fog starts 30 to 60 units away and ends 100 to 700 units away, both as whole numbers.
		if(m_rnd == 1){
			int tempInt = Random.Range(30,61);
			RenderSettings.fogStartDistance = tempInt;
			tempInt = Random.Range(100,701);
			RenderSettings.fogEndDistance = tempInt;
			RenderSettings.fog = true;
		}
	}

	/*コントローラー操作方法*/
	public void conModeFix(){
		// Mode 3 spawns Con_32, then shifts WE_bt and WE_rot one unit left and WE_Con one unit
		// right along x.
		int temp = PlayerPrefs.GetInt("conMode",1);
		if(temp == 3){
			Object.Instantiate(Resources.Load("controller/Con_32"));
			float YYY = GameObject.Find("WE_bt").transform.position.x -1;
			Vector3 SSS = GameObject.Find("WE_bt").transform.position;
			SSS.x = YYY;
			GameObject.Find("WE_bt").transform.position = SSS;
			YYY = GameObject.Find("WE_Con").transform.position.x +1;
			SSS = GameObject.Find("WE_Con").transform.position;
			SSS.x = YYY;
			GameObject.Find("WE_Con").transform.position = SSS;
			YYY = GameObject.Find("WE_rot").transform.position.x-1;
			SSS = GameObject.Find("WE_rot").transform.position;
			SSS.x = YYY;
			GameObject.Find("WE_rot").transform.position = SSS;
		}else if(temp == 2){
			Object.Instantiate(Resources.Load("controller/Con_trans"));
		}else{
			Object.Instantiate(Resources.Load("controller/Con_normal"));
		}
	}
	/* bgmの入れ替え*/
	public void stageBgm(int m_stg,int m_tmpTime){
		// Checked in priority order; any case not matched keeps the current music.
		if(Application.loadedLevelName == "tutrial"){
			stageBgmChange("BGM_tutrial");
		}else if(m_stg == 20 || m_stg == 40){
			stageBgmChange("BGM_boss");
		}else if(m_tmpTime >= 9){
			stageBgmChange("BGM_twi");
		}else if(m_tmpTime == 0){
			stageBgmChange("BGM_night");
		}
	}
	public void stageBgmChange(string m_str){
		// Stores the new instance so changeBgm later destroys the right object.
		Object.Destroy(GameObject.Find("BGM"));
		bgm = (GameObject)Object.Instantiate(Resources.Load(m_str));
	}
	/*プレイヤーの位置調整*/
	public void playerPosArie(){
		// y below −1.7 is reset to −1.6, x is kept within [−46, 45] and z within [−7, 62].
		if(playerTrans.position.y < -1.7f){
			Vector3 pos = playerTrans.position;
			pos.y = -1.6f;
			playerTrans.position = pos;
		}
		if(playerTrans.position.x < -46){
			Vector3 pos = playerTrans.position;
			pos.x = -46;
			playerTrans.position = pos;
		}else if(playerTrans.position.x > 45){
			Vector3 pos = playerTrans.position;
			pos.x = 45;
			playerTrans.position = pos;
		}
		if(playerTrans.position.z < -7){
			Vector3 pos = playerTrans.position;
			pos.z = -7;
			playerTrans.position = pos;
		}else if(playerTrans.position.z > 62){
			Vector3 pos = playerTrans.position;
			pos.z = 62;
			playerTrans.position = pos;
		}
	}


	/*マテリアル変換モジュール*/
	/*引数 m_name : オブジェクトの名前 m_mat:マテリアル名 m_SKM:スキンメッシュか否か */
	public void materialChange(string m_name, string m_mat,bool m_SKM){
		SkinnedMeshRenderer temp = null;
		GameObject temp2 = null;
		// Instantiate clones the loaded material, so each call assigns its own instance. m_SKM
		// picks the first SkinnedMeshRenderer among the children; otherwise the object's own
		// renderer is used.
		Material tempMat = (Material)Object.Instantiate(Resources.Load (m_mat));

		if(m_SKM){
			temp = (SkinnedMeshRenderer)GameObject.Find (m_name).GetComponentInChildren (typeof(SkinnedMeshRenderer));
			temp.material = tempMat;
		}else{
			temp2 = GameObject.Find(m_name);
			temp2.renderer.material = tempMat;
		}
	}

	/*難易度によるゴール距離*/
	public void gameLvCon(){
		// Difficulties 1, 2 and 3 give 2500, 5000 and 6000; any other value keeps goal as it is.
		int temp = PlayerPrefs.GetInt ("gameLV", 2);
		if(temp == 1){
			goal = 2500;
		}else if(temp == 2){
			goal = 5000;
		}else if(temp == 3){
			goal = 6000;
		}
	}
	#endregion
}//end of script

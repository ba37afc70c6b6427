/*
 * Runs an upgrade screen where the player spends saved points to raise five stat levels, all kept
 * in PlayerPrefs. Start calls init, which loads points and levels, works out each upgrade cost and
 * writes levels and costs into tagged TextMesh objects. It then checks for a ray hit on layer 8
 * every 0.1 seconds. hitObj matches the hit object's name to a stat, and paramUp saves the new
 * level and the remaining points, then reloads the "edit" scene so init rebuilds everything from
 * the saved values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class Customize : MonoBehaviour {

	//ボタンを押した時に起きる変数
	private bool oneTopFlg;
	private Ray ray;
	private RaycastHit hit;
	private Vector3 touchPos;

	//ステータス
	private int lvLife;//体力
	private int lvAtk;//攻撃力
	private int lvGas;//ガス量
	private int lvBlade;//ブレード量
	private int lvChara;//キャラ


	//ステータスへの必要ポイント
	private int ptLife;
	private int ptAtk;
	private int ptGas;
	private int ptBlade;
	private int ptChara;

	//3dテキスト
	private GameObject[] lvText;
	private GameObject[] ptText;

	//ポイント
	private int point;

	//レベルMAXの時
	private int maxLife = 31;
	/// <summary>
	/// A level at or above its limit counts as maxed: its cost text shows "-" and its button does
	/// nothing.
	/// </summary>
	private int maxAtk = 30;
	private int maxGas = 90;
	private int maxBlade = 90;
	private int maxChara = 7;

	//効果音
	public AudioSource se_up, se_ng, se_menu_touch;

	public virtual IEnumerator Start() {
		//初期化
		init();

		// Polling starts half a second after the screen is set up.
		yield return new WaitForSeconds(0.5f);

		while(true){

			//タッチしていなければ
			if(0 == Input.touchCount) oneTopFlg = false;

			//タッチしていたら
			if( 1 <= Input.touchCount && !oneTopFlg ){
				// Only the first check of a touch takes the ray from the pointer position, and
				// oneTopFlg stays true until every touch lifts.
				ray = Camera.main.ScreenPointToRay( Input.mousePosition );
				oneTopFlg = true;

			}else{

				// On every other check, the ray starts from touchPos, which init sets to the
				// screen origin and the code shown never changes.
				ray = Camera.main.ScreenPointToRay( touchPos );
			}

			// 1 << 8 is 256, a mask that lets the raycast hit only colliders on layer 8 within 100
			// units.
			int layerMask = 1 << 8;

			//オブジェクトが当たっているかどうか
			if( Physics.Raycast( ray,out hit,100,layerMask )  ){
				hitObj();
			}

			yield return new WaitForSeconds(0.1f);
		}
	}



	//アップデート
	public virtual void Update(){

	}


	/*デバッグ用*/
	public virtual void debugStatus(){
		// Gives 100000 points and resets every stat to level 1.
		PlayerPrefs.SetInt("point", 100000);
		PlayerPrefs.SetInt("lvLife", 1);
		PlayerPrefs.SetInt("lvAtk", 1);
		PlayerPrefs.SetInt("lvGas", 1);
		PlayerPrefs.SetInt("lvBlade", 1);
		PlayerPrefs.SetInt("lvChara", 1);
	}


	// ************************** 初期化 ************************** //
	public virtual void init(){
		//ポイント
		point = PlayerPrefs.GetInt("point",0);

		//ステータス
		getLv();

		//ポイント
		setPt();

		//３Dテキスト
		get3dText(lvText,"Bile");
		// Both tags go through the same name checks, so each text object is filled by its name,
		// whichever tag it carries.
		get3dText(ptText,"BileIn");

		//Vector3 touchPos
		touchPos = new Vector3(0,0,0);

		//効果音
		gameObject.AddComponent (typeof(AudioSource));
	}


	// ************************** ステータスを取る ************************** //
	public virtual void getLv(){
		// A missing key defaults to level 1. The values are written back so each key exists before
		// paramUp reads it with no default.
		lvLife = PlayerPrefs.GetInt("lvLife",1);//体力
		lvAtk = PlayerPrefs.GetInt("lvAtk",1);//攻撃力
		lvGas = PlayerPrefs.GetInt("lvGas",1);//ガス量
		lvBlade = PlayerPrefs.GetInt("lvBlade",1);//ブレード量
		lvChara = PlayerPrefs.GetInt("lvChara",1);//キャラ量

		//もし、ダミーデータだった場合
		PlayerPrefs.SetInt("lvLife",lvLife);
		PlayerPrefs.SetInt("lvAtk",lvAtk);
		PlayerPrefs.SetInt("lvGas",lvGas);
		PlayerPrefs.SetInt("lvBlade",lvBlade);
		PlayerPrefs.SetInt("lvChara",lvChara);
	}


	//ポイントの設定
	public virtual void setPt(){
		//必要ポイントをセットする
		ptLife = getPt(lvLife);//体力
		ptAtk = getPt(lvAtk);//攻撃力
		ptGas = getPt(lvGas);//ガス量
		ptBlade = getPt(lvBlade);//ブレード量
		// The character upgrade costs a flat amount: 2000 up to level 3 and 3000 from level 4.
		if(lvChara>3){
			ptChara = 3000;
		}else{
			ptChara = 2000;
		}
	}


	//計算式
	public virtual int getPt(int m_lv){
		// Cost is 50 per level, capped at 1000: level 7 costs 350, and level 20 or higher costs
		// 1000.
		int pt = 50;
		pt *= m_lv;//レベル＊50

		//もしMAXだったら
		if(pt >= 1000) pt = 1000;

		//ポイントを返す
		return pt;
	}
	// ************************** 文字をセットする ************************** //
	public virtual void get3dText(GameObject[] m_objc,string m_tag){

		//オブジェクトを取得
		m_objc = GameObject.FindGameObjectsWithTag(m_tag);

		TextMesh text = null;

		//取得したオブジェクトを廻す
		foreach (GameObject gm in m_objc) {

			//テキストを取得
			text = gm.GetComponent<TextMesh>() as TextMesh;

			//オブジェクトの名前を取得する
			string d_txt = gm.gameObject.name;

			//もし、Text_pointというオブジェクトだった場合
			//	->残りのポイント
			if(d_txt == "Text_point"){
				// Text_ names show the current points and levels, while Point_ names show the next
				// upgrade cost.
				text.text = point + "G";

				//もし、Text_lifeというオブジェクトだった場合
			}else if(d_txt == "Text_life"){
				text.text = "LIFE Lv." + lvLife;

				//もし、Text_attackというオブジェクトだった場合
			}else if(d_txt == "Text_attack"){
				text.text = "ATTACK Lv." + lvAtk;

				//もし、Text_gasというオブジェクトだった場合
			}else if(d_txt == "Text_gas"){
				text.text = "Gas Lv." + lvGas;

				//もし、Text_bladeというオブジェクトだった場合
			}else if(d_txt == "Text_blade"){
				text.text = "BLADE Lv." + lvBlade;

				//もし、Text_charaというオブジェクトだった場合
			}else if(d_txt == "Text_chara"){
				text.text = "CHARACTER Lv." + lvChara;

				//もし、Point_lifeというオブジェクトだった場合
				//	->体力に必要なポイント↓
			}else if(d_txt == "Point_life"){
				// For example, lvLife 31 equals maxLife, so the cost shows "-".
				if(isParamMax(lvLife,maxLife)){
					text.text = "-";
				}else{
					text.text = ptLife + "G";
				}


				//もし、Point_attackというオブジェクトだった場合
				//	->攻撃力に必要なポイント↓
			}else if(d_txt == "Point_attack"){
				if(isParamMax(lvAtk,maxAtk)){
					text.text = "-";
				}else{
					text.text = ptAtk + "G";
				}

				//もし、Point_gasというオブジェクトだった場合
				//	->ガスに必要なポイント↓
			}else if(d_txt == "Point_gas"){
				if(isParamMax(lvGas,maxGas)){
					text.text = "-";
				}else{
					text.text = ptGas + "G";
				}

				//もし、Point_bladeというオブジェクトだった場合
				//	->ブレードに必要なポイント↓
			}else if(d_txt == "Point_blade"){
				if(isParamMax(lvBlade,maxBlade)){
					text.text = "-";
				}else{
					text.text = ptBlade + "G";
				}

				//もし、Point_charaというオブジェクトだった場合
				//	->キャラに必要なポイント↓
			}else if(d_txt == "Point_chara"){
				if(isParamMax(lvChara,maxChara)){
					text.text = "-";
				}else{
					text.text = ptChara + "G";
				}
			}
		}
	}


	//ボタンを押した時に起きる処理
	public virtual void hitObj(){
		//当たったオブジェクトを取得
		string d_obj = hit.transform.gameObject.name;

		// Each stat button passes the current points, that stat's cost and its PlayerPrefs key. A
		// maxed stat ignores the press and plays no sound.
		if(d_obj == "Bt_life"){//もし、Bt_lifeだったら
			if(!isParamMax(lvLife,maxLife)) paramUp(point,ptLife,"lvLife");

		}else if(d_obj == "Bt_attack"){//もし、Bt_attackだったら

			if(!isParamMax(lvAtk,maxAtk)) paramUp(point,ptAtk,"lvAtk");

		}else if(d_obj == "Bt_gas"){//もし、Bt_gasだったら

			if(!isParamMax(lvGas,maxGas)) paramUp(point,ptGas,"lvGas");

		}else if(d_obj == "Bt_blade"){//もし、Bt_bladeだったら

			if(!isParamMax(lvBlade,maxBlade)) paramUp(point,ptBlade,"lvBlade");

		}else if(d_obj == "Bt_chara"){//もし、Bt_charaだったら

			if(!isParamMax(lvChara,maxChara)) paramUp(point,ptChara,"lvChara");

		}else if(d_obj == "Bt_ok"){//もし、Bt_okだったら
			// Pressing OK plays the menu sound, then leaves for the "selectLv" scene.
			playSe(se_menu_touch);


			//レベル選択画面へ
			Application.LoadLevel("selectLv");

		}
	}


	//上がるときに起きる関数
	public virtual void paramUp(int m_v1,int m_v2,string m_up){

		//ステータスを取得する
		int status = PlayerPrefs.GetInt(m_up);

		//比較 ポイント >= 必要ポイント
		if(m_v1 >= m_v2){

			//効果音
			playSe(se_up);

			//余りのポイントを設定
			PlayerPrefs.SetInt("point", point-m_v2);

			//上げる
			PlayerPrefs.SetInt(m_up, status+1);

			//載せ帰る
			Application.LoadLevel("edit");

		}else{
			//効果音
			playSe(se_ng);
		}
	}

	//パラメーターが上がりきっているかどうか
	public virtual bool isParamMax(int m_lv,int m_max){
		// A level above the limit also counts as maxed, because only a lower level returns false.
		if(m_lv < m_max){
			return false;
		}else{
			return true;
		}
	}

	//効果音
	public virtual void playSe(AudioSource m_audio){
		// The clip is copied onto the AudioSource that the audio property returns for this object
		// and played there, so a new sound replaces one that is still playing.
		audio.clip = m_audio.clip;
		audio.Play();
	}



}

/*
 * Runs the option screen: a coroutine polls for a new touch, casts a ray from it into layer 8,
 * plays a menu sound and, after a short pause, maps the hit object's name to a PlayerPrefs
 * setting. Saved settings are shown by setting the red channel of the matching 3D text to 0, which
 * loadSetting does on start. Most choices reload the option scene so that loadSetting repaints the
 * marks. The character-count and effect buttons recolor in place and skip the reload. The settings
 * are split across two pages that groupChange toggles.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// オプションの設定処理
/// アクションゲームのオプションボタンで起動
/// オフラインゲームとの処理の違いで別にした
/// </summary>
//Optionの設定処理．
//起動はactionGameがやっている
public class OptionSetting : MonoBehaviour
{
	/// <summary>
	/// タップフラグ
	/// </summary>
	bool oneTopFlg;
	/// <summary>
	/// 〜３Dプロのやり方
	/// </summary>
	private Ray		ray;
	/// <summary>
	/// 〜３Dプロのやり方
	/// </summary>
	private RaycastHit hit;
	/// <summary>
	/// タップ位置
	/// </summary>
	private Vector3 touchPos;
	/// <summary>
	/// 処理が重いので２つのグループに分ける．
	/// </summary>
	GameObject group1;
	/// <summary>
	/// 処理が重いので２つのグループに分ける．
	/// </summary>
	GameObject group2;
	/// <summary>
	/// 〜ページの移動ボタン
	/// </summary>
	GameObject toGroup1;
	/// <summary>
	/// 〜ページの移動ボタン
	/// </summary>
	GameObject toGroup2;
	/// <summary>
	/// se用オーディオソース
	/// </summary>
	public AudioSource se_menuTouch;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <returns>WaitForSeconds</returns>
	IEnumerator Start()
	{
		//一番うしろの箱を叩く
		touchPos = new Vector3 (-1000, -1000, 1000);		//指定位置が遠くにあると反応しないので
		// Only colliders on layer 8 are hit; 1 << 8 is 256, a mask with just that bit set.
		int layerMask = 1 << 8;						//レイヤーを指定する

		// loadSetting and the four Find calls must run before groupChange, because GameObject.Find
		// skips inactive objects and groupChange(1) deactivates the second page; after that its
		// buttons could no longer be found or recolored.
		loadSetting ();														//設定ファイルの読み込み
		// playSe plays through this added AudioSource, so it has to exist before the loop can
		// detect a hit.
		gameObject.AddComponent (typeof(AudioSource));						//加算で入れておくと，設置の必要が無くて良い．
		group1 =GameObject.Find ("GUIGroup");						//処理が重いので２分割する
		group2 =GameObject.Find ("GUIGroup2");						//処理が重いので２分割する
		toGroup1 =GameObject.Find ("ToGroup1");						//ページ移動用ボタン
		toGroup2 =GameObject.Find ("ToGroup2");						//ページ移動用ボタン
		groupChange (1);													//１ページ目を開く

		while (true) {
		
			//マウスタップ or画面タッチ
			//マウスオーバーもクリックの判定になるようになっているが，
			//画面タッチとどちらが反応しているか分からないので下記で処理を code分けしている
			//UnityEditor上で動かすとクリックを拾うのでそのまま動く
			//実機とかだとクリック反応はないので，しっかり追加してあげる必要がある
			if(Input.touchCount == 0){
				// The flag is cleared only once no finger is down, so a held touch counts as one
				// tap and not one per loop pass.
				oneTopFlg = false;
			}
			if (Input.touchCount >= 1 && !oneTopFlg ) {
				ray =Camera.main.ScreenPointToRay (Input.mousePosition);
				oneTopFlg = true;
			} else {
				// Without a fresh touch the ray starts from touchPos, a screen point far outside
				// the view, which the existing comment relies on to hit nothing.
				ray =Camera.main.ScreenPointToRay (touchPos);
		
			}
		
			if (Physics.Raycast (ray, out hit, 100, layerMask)) {
				playSe (se_menuTouch);
				// hitObj runs 0.3 seconds after the sound starts and reads the hit field that this
				// cast filled.
				yield return new WaitForSeconds(0.3f);		
				hitObj ();												//ヒットしたら
			}

			// The loop polls every 0.1 seconds and never ends; it lasts until the scene is
			// unloaded.
			yield return new WaitForSeconds(0.1f);
				
		}//------------------------
	}



	/// <summary>
	/// update
	/// </summary>
	public void Update()
	{

		 

	}

	/// <summary>
	/// ヒットしたオブジェクト名から処理を行う
	/// </summary>
	public void hitObj()
	{
		// Matching is by exact GameObject name. A name with no branch below changes nothing but
		// still leads to a reload; ToGroup1 is such a name, and it returns to page 1 because Start
		// opens page 1 again.
		string m_name = hit.transform.gameObject.name;

		//レベル設定
		if (m_name == "Bt_easy") {
			PlayerPrefs.SetInt ("gameLV",1);
		} else if (m_name == "Bt_normal") {
			PlayerPrefs.SetInt ("gameLV",2);
		} else if (m_name == "Bt_hard") {
			PlayerPrefs.SetInt ("gameLV",3);

		//BGM ON-OFF
		} else if (m_name == "Bt_BGM_off") {
			PlayerPrefs.SetInt ("bgmVolume",0);
		} else if (m_name == "Bt_BGM_on") {
			PlayerPrefs.SetInt ("bgmVolume",1);

		//操作設定
		} else if (m_name == "Bt_32_offA") {
			PlayerPrefs.SetInt ("conMode",1);
		} else if (m_name == "Bt_32_offB") {
			PlayerPrefs.SetInt ("conMode",2);
		} else if (m_name == "Bt_32_on") {
			PlayerPrefs.SetInt ("conMode",3);
		
	
		//パンチ線色
		} else if (m_name ==	"Bt_WC_off") {
			PlayerPrefs.SetInt ("wireColor",0);
		}else if (m_name ==	"Bt_WC_on") {
			PlayerPrefs.SetInt ("wireColor",1);
	
		//タップエリア
		}else if (m_name ==	"TapArea_off") {
			PlayerPrefs.SetInt ("tapArea",0);
		}else if (m_name ==	"TapArea_on") {
			PlayerPrefs.SetInt ("tapArea",1);
	
		//キャラ数
		}else if (m_name ==	"Bt_2") {
			PlayerPrefs.SetInt ("enemySet",2);
			// These buttons skip the reload, so the previous mark is cleared here: all four counts
			// go back to red 0.7 before the chosen one is set to 0.
			changeBtColorInitAll();
			changeBtColor("3dText_2");
		}else if (m_name ==	"Bt_3") {
			PlayerPrefs.SetInt ("enemySet",3);
			changeBtColorInitAll();
			changeBtColor("3dText_3");
		}else if (m_name ==	"Bt_4") {
			PlayerPrefs.SetInt ("enemySet",4);
			changeBtColorInitAll();
			changeBtColor("3dText_4");
		}else if (m_name ==	"Bt_5") {
			PlayerPrefs.SetInt ("enemySet",5);
			changeBtColorInitAll();
			changeBtColor("3dText_5");
	
		//対戦時エフェクト
		}else if (m_name ==	"Bt_Effect_on") {
			PlayerPrefs.SetInt ("effectSet",1);
		// The effect pair clears only its opposite button, the same in-place update as the count
		// buttons.
		changeBtColorInit("3dText_Effect_off");
		changeBtColor("3dText_Effect_on");
		}else if (m_name ==	"Bt_Effect_off") {
			PlayerPrefs.SetInt ("effectSet",0);
			changeBtColorInit("3dText_Effect_on");
			changeBtColor("3dText_Effect_off");


		//おまけ 
		}else if (m_name == "ToGroup2") {
			//2ページ目を開く
			groupChange(2);
		}else if (m_name == "Bt_ok") {
			// notLoadObj lists Bt_ok, so the option scene is not loaded over the title scene.
			Application.LoadLevel("title");
		}

		//オプションを再読み込みしたいか？ 選択肢以外での読み込み
		if (!notLoadObj (hit.transform.gameObject.name)) {
			// Reloading reruns Start, so loadSetting repaints every mark from the values just
			// saved.
			Application.LoadLevel("option");						//リロード
		}


	}

	/// <summary>
	/// 保存済みの設定を読み込み，選択中のボタンの色を変える
	/// </summary>
	public void loadSetting(){

		//レベル設定
		int m_value = PlayerPrefs.GetInt ("gameLV", 2);
		// The default arguments of GetInt decide the marks on first run: normal level, wire color
		// off, BGM on, control 1, tap area off, three characters, effects on.
		if (m_value == 2) {
			changeBtColor ("3dText_normal");
		} else if (m_value == 1) {
			changeBtColor ("3dText_easy");
		} else {
			// Any level other than 1 or 2, such as 0, is shown as hard.
			changeBtColor ("3dText_hard");
		}

		//パンチ線色
		m_value = PlayerPrefs.GetInt ("wireColor", 0);
		if (m_value == 1) {
			changeBtColor ("3dText_WC_on");
		} else {
			changeBtColor ("3dText_WC_off");
		}

		//BGM ON-OFF
		m_value = PlayerPrefs.GetInt ("bgmVolume", 1);
		if (m_value == 1) {
			changeBtColor ("3dText_BGM_on");
		} else {
			changeBtColor ("3dText_BGM_off");
		}

		//操作設定
		m_value = PlayerPrefs.GetInt ("conMode", 1);
		if (m_value == 3) {
			changeBtColor ("3dText_con3");
		} else if (m_value == 2) {
			changeBtColor ("3dText_con2");
		} else {
			changeBtColor ("3dText_con1");
		}

		//タップエリア
		m_value = PlayerPrefs.GetInt ("tapArea", 0);
		if (m_value == 1) {
			changeBtColor ("3dText_TA_on");
		} else {
			changeBtColor ("3dText_TA_off");
		}

		//キャラ数
		m_value = PlayerPrefs.GetInt ("enemySet", 3);
		// Unlike the other settings, a stored count outside 2 to 5 marks no button.
		if (m_value == 2) {
			changeBtColor ("3dText_2");
		} else if (m_value == 3) {
			changeBtColor ("3dText_3");
		} else if (m_value == 4) {
			changeBtColor ("3dText_4");
		} else if (m_value == 5) {
			changeBtColor ("3dText_5");
		}

		//対戦時エフェクト
		m_value = PlayerPrefs.GetInt ("effectSet", 1);
		if (m_value == 1) {
			changeBtColor ("3dText_Effect_on");
		} else {
			changeBtColor ("3dText_Effect_off");
		}
	}

	/// <summary>
	/// 色替え
	/// </summary>
	/// <param name="m_name">オブジェトの名前</param>

	public void changeBtColor(string m_name){
	
		// Find returns null for a name that is absent or on an inactive object, so these calls
		// depend on the order set in Start.
		GameObject button = GameObject.Find (m_name);
		
		Color acolor = button.renderer.material.color;
		// Only red changes: 0 marks the selection and changeBtColorInit restores 0.7, while green,
		// blue and alpha keep their material values.
		acolor.r = 0;
		button.renderer.material.color = acolor;
		
	

	}
	/// <summary>
	/// 色替え（初期色に戻す）
	/// </summary>
	/// <param name="m_name">オブジェトの名前</param>
	public void changeBtColorInit(string m_name){
		
		GameObject button = GameObject.Find (m_name);
		Color acolor = button.renderer.material.color;
		acolor.r = 0.7f;
		button.renderer.material.color = acolor;

	}
	
	/// <summary>
	/// 色替え（初期色に戻す）３Ｄ専用
	/// </summary>
	public void changeBtColorInitAll(){
		
		changeBtColorInit("3dText_2");
		changeBtColorInit("3dText_3");
		changeBtColorInit("3dText_4");
		changeBtColorInit("3dText_5");
	}
	/// <summary>
	/// ページめくり
	/// </summary>
	/// <param name="m_group">グループ番号</param>
	public void groupChange(int m_group){
		// Page 1 shows the first group and the ToGroup2 button, and page 2 the reverse; any other
		// number leaves everything as it is.
		if (m_group == 1) {
			group1.SetActiveRecursively(true);
			group2.SetActiveRecursively(false);							
			toGroup1.active = false;
			toGroup2.active = true;
				
		} else if (m_group == 2) {
			group1.SetActiveRecursively(false);
			group2.SetActiveRecursively(true);								
			toGroup1.active = true;
			toGroup2.active = false;

		}

	}

	/// <summary>
	/// 再ロード判定処理
	/// </summary>
	/// <returns><c>true</c> 再ロードしない, <c>false</c> 再ロードする.</returns>
	/// <param name="m_name">Object Name</param>
	public bool notLoadObj(string m_name){
		// True means hitObj skips the reload: Bt_ok and ToGroup2 change scene or page themselves,
		// and the count and effect buttons recolor in place.
		if(m_name ==	"Bt_ok"
		   ||m_name ==	"ToGroup2"
		   ||m_name ==	"Bt_2"
		   ||m_name ==	"Bt_3"
		   ||m_name ==	"Bt_4"
		   ||m_name ==	"Bt_5"
		   ||m_name ==	"Bt_Effect_off"
		   ||m_name ==	"Bt_Effect_on"
		   ){
			return true;
		}
		//それ以外
		return false;
	}

	/// <summary>
	/// SE再生
	/// </summary>
	/// <param name="m_audio">SE素材</param>
	public void playSe(AudioSource m_audio){
		// Only the clip of the given source is used. It plays through this object's own
		// AudioSource added in Start, so the passed source's volume and other settings have no
		// effect.
		audio.clip = 	 m_audio.clip;		
		audio.Play();
	}


}

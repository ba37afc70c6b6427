/*
 * Keeps a character's animation in step across a Photon room on the online stage. Start waits for
 * a second player. The locally owned copy then sends its attack level once and polls its ConChara2
 * every 0.05 seconds, sending playerAnime only when the animation state changes and gameEnd once
 * its loop flag drops. The remote copy is placed under the Player object. The RPC handlers at the
 * bottom apply received values to the ConChara2 found on the main camera.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ネットワーク間のキャラの動作の反映
/// ActionGameオンラインのみで起動．
/// </summary>
public class PhotonAnmSync : MonoBehaviour {
	/// <summary>
	/// ネットワーク
	/// </summary>
	private PhotonView	photonView;
	/// <summary>
	/// 自身の操作系統のsystem
	/// </summary>
	private ConChara2	CC2cash;


	/// <summary>
	/// 初期化
	/// ネットワーク接続確認 
	/// ここに呼ばれるころには自身のキャラだけ有効になっている
	/// </summary>
	public void Awake(){
		//もし相手のキャラはまだ無効ならば
		if(this.gameObject.name != "Chara") { 
			//sampleオブジェクトがあるか？
			GameObject objA = GameObject.Find ("Chara"); 
			//出てきた時に重なるオブジェクトをとめる
			if(objA != null){ 
				// A character whose name is not Chara disables the object named Chara, with all
				// its children, so the two do not overlap when this one appears.
				objA.SetActiveRecursively(false); 

			}

		}

	}
	/// <summary>
	///スタート 
	/// </summary>
	public IEnumerator Start(){

		//オンライン用のステージか確認し，違ったら終了
		if(!isOnline()){
			// Outside the scene online_stage the component disables itself and the coroutine ends,
			// so nothing below runs.
			enabled = false;
			yield break;
		}
		photonView = (PhotonView)GetComponent(typeof(PhotonView)); 
		// The ConChara2 is taken from the object tagged MainCamera, not from this character; the
		// sender loop and the RPC handlers share it.
		CC2cash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2");
		
		
		//５秒待つ．ローカルのネットワークプレイヤーの初期化がされてないから．
		yield return new WaitForSeconds(5);
		
		//プレイヤー数が2以上
		while(PhotonNetwork.room.playerCount < 2){ 
			// Checked once a second; with a single player the coroutine waits here indefinitely.
			yield return new WaitForSeconds(1);
		} 
		
		//プレイヤスタート位置の調整
		//自身のキャラだけ		
		if (photonView.isMine) {
			// Sent once by the owner; atkLvSync on the other side overwrites its ConChara2's
			// atlLv.
			photonView.RPC("atkLvSync",PhotonTargets.Others,CC2cash.atlLv);	//パンチラインの色を合わせる，反映するのは相手
		}else{
		
			//自身のキャラ(敵)だけ			
			if(this.gameObject.name != "Chara") { 
				//座標の反転
				GameObject player_parent = null; //中身をnullにしといて
				player_parent = GameObject.Find("Player");
				// Parenting to Player and zeroing the local position puts the copy at the Player's
				// origin.
				transform.parent = player_parent.transform;			//そして相手を--のこっどーつい
				transform.localPosition = Vector3.zero;
			
				//スタート位置の正規化
				Quaternion newRot = transform.localRotation;
				// This zeroes the y component of the quaternion, not an angle in degrees.
				newRot.y = 0;
				transform.localRotation =  newRot;
				

					

			}
		}
		//イベントキック処理--------------------
		byte tmpAnimeAtate = 0;
		//無限ループ
		for(;;) {
			if (photonView.isMine) {

				//アニメーションの状態が最後と違い，RPC処理で相手の状態のアニメを同期する
				if (CC2cash.animeState !=	 tmpAnimeAtate) {

					//アニメRPCの送受信		
					photonView.RPC ("playerAnime", PhotonTargets.Others, CC2cash.animeState);	//アニメRPCの送信


					// Because tracking starts at 0, a state whose byte value is 0 is not sent
					// until another state has been sent first.
					tmpAnimeAtate = CC2cash.animeState;								//ループ文で使うので保存しておく
				}
			
				//ゲーム終了
				if (!CC2cash.loopFlg) {
					// While loopFlg stays false, this repeats about every 1.05 seconds: the 1
					// second wait plus the loop's 0.05.
					photonView.RPC ("gameEnd", PhotonTargets.Others); 
					yield return new WaitForSeconds (1);
				}

         
			}
	
			yield return new WaitForSeconds(0.05f);	//このwaitはなくてもいける	
		}//------------------------

	}

	/// <summary>
	/// Update .
	/// </summary>
	public void Update(){
	}
	
	
	/// <summary>
	/// Raises the photon serialize view event.
	/// </summary>
	/// <param name="stream">Stream.</param>
	/// <param name="info">Info.</param>
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info){
	}
	/// <summary>
	/// 呼んでる元のシーン確認
	/// </summary>
	/// <returns><c>true</c> if this instance is online; otherwise, <c>false</c>.</returns>
	public bool isOnline(){
		// The check is an exact, case-sensitive comparison of the loaded scene's name.
		if(Application.loadedLevelName ==	"online_stage"){			
			return true;
		}
		return false;
	}
	//------------------------------------------同期用の関数群

	/// <summary>
	/// キャラのアニメ同期
	/// </summary>
	/// <param name="m_state">State.</param>
	[RPC]
	public void playerAnime(byte m_state){
		// IDOL and WORK crossfade, while the other states restart at once with Play. Each branch
		// also writes the received state into CC2cash, and a value matching no enum member is
		// ignored.
		if(m_state == (byte)ConChara2.AnimeStateEnum.IDOL){
			animation.CrossFade("idol");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.IDOL;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.WORK){
			animation.CrossFade("work");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.WORK;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.ATTACK1){
			animation.Play("attack");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.ATTACK1;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.ATTACK2){
			animation.Play("attack2");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.ATTACK2;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.ATTACK3){
			animation.Play("attack3");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.ATTACK3;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.JUMP){
			animation.Play("jump");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.JUMP;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.JUMPATTACK){
			animation.Play("jumpAttack");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.JUMPATTACK;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.KICK1){
			animation.Play("kick1");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.KICK1;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.KICK2){
			animation.Play("kick2");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.KICK2;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.KICK3){
			animation.Play("kick3");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.KICK3;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.KICK4){
			animation.Play("kick4");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.KICK4;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.KEIREI){
			animation.Play("keirei");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.KEIREI;
		}else if(m_state == (byte)ConChara2.AnimeStateEnum.DOWN){
			animation.Play("down");
			CC2cash.animeState = (byte)ConChara2.AnimeStateEnum.DOWN;
		}

	}
	/// <summary>
	/// 攻撃力設定の同期
	/// </summary>
	/// <param name="m_state">State.</param>
	[RPC]
	public void atkLvSync(int m_state){
		CC2cash.atlLv =		m_state;
	}
	/// <summary>
	/// 相手が勝利しました．
	/// </summary>
	[RPC]
	public void gameEnd(){
		// Sets the shared ConChara2's loopFlg to false, the same flag whose drop makes the owner's
		// loop send gameEnd.
		CC2cash.loopFlg =	 false;
	}
	

	
}

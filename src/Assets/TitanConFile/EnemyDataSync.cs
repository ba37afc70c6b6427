/*
 * Keeps an enemy consistent across Photon clients. At start, the owning client sends its scale to
 * the others. A coroutine then checks every 0.05 s: once the weak-point hit flag is set it sends
 * syncDead and stops, otherwise the owner sends the animation state whenever it changes. Receiving
 * clients apply these through the RPC handlers below.
 */
using UnityEngine;
using System.Collections;


public class EnemyDataSync : MonoBehaviour
{
	
	PhotonView photonView;	
	ConTitan2 CT2cash;
	PlayerEnemy PEcash;
	
	//最初に呼び出し
	public IEnumerator Start ()
	{
		photonView=GetComponent<PhotonView>();
		CT2cash=GetComponent<ConTitan2>();
		PEcash=GetComponent<PlayerEnemy>();
		
		//お大きさ同期
		if(photonView.isMine)photonView.RPC("syncSize",PhotonTargets.Others,transform.localScale);
		
		// Last state sent; because it starts at 0, a first state equal to 0 is not sent.
		byte tmpAnimeAtate=0;
		while(true){
			if(CT2cash.CTWcash.hitWeekFlg){
				//自分からの状態を同期
				photonView.RPC("syncDead",PhotonTargets.Others);
				// Ending the coroutine sends death once and stops all further animation updates.
				yield break;
			}
			//アニメーション同期
			if(photonView.isMine && PEcash.animeState!=tmpAnimeAtate){
				photonView.RPC("enemyAnime",PhotonTargets.Others,PEcash.animeState);
				tmpAnimeAtate=PEcash.animeState;//キャッシュの時系列を上書き
			}
			
			// At most about 20 animation messages per second.
			yield return new WaitForSeconds(0.05f);//確認する間隔
		}
		
	}
	
	//毎フレーム呼出し
	public void Update ()
	{
		
	}
	
	//データ同期用メソッド
	public void OnPhotonSerializeView(PhotonStream stream,PhotonMessageInfo info)
	{
		
	}
	
	//他から取得
	[RPC]
	public void syncDead(){
		// Also ends this client's own polling loop at its next check.
		CT2cash.CTWcash.hitWeekFlg=true;
	}
	
	//他から取得
	[RPC]
	public void enemyAnime(byte m_state){
		// One-shot attacks and the foot-hold cross-fade in, then queue "wark2" to return to it
		// afterwards; "down" queues nothing and holds; unknown values are ignored.
		if(m_state==(byte)EnemyAnimeState.wark2)animation.CrossFade("wark2");//通常待機
		else if(m_state==(byte)EnemyAnimeState.asimoto){
			animation.CrossFade("asimoto");//足止め
			animation.CrossFadeQueued("wark2");
		}
		else if(m_state==(byte)EnemyAnimeState.down)animation.CrossFade("down");//ダウン状態
		else if(m_state==(byte)EnemyAnimeState.headSliding){
			animation.CrossFade("headSliding");//滑り込み攻撃
			animation.CrossFadeQueued("wark2");
		}else if(m_state==(byte)EnemyAnimeState.humituke){
			animation.CrossFade("humituke");//腕つけ攻撃
			animation.CrossFadeQueued("wark2");
		}else if(m_state==(byte)EnemyAnimeState.maepaku){
			animation.CrossFade("maepaku");//挟み込み攻撃
			animation.CrossFadeQueued("wark2");
		}
	}
	
	//他からの取得
	[RPC]
	public void syncSize(Vector3 m_vec3){
		// Other clients copy the owner's scale.
		transform.localScale=m_vec3;
	}
}

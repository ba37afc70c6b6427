/*
 * Mini-game obstacle whose behaviour depends on its name. "RotObj" spins forever, and "LineObj" or
 * its clone aims at the player once and flies forward until its z drops below 0. While the stage's
 * loopFlg is set, touching the player takes 30 life, removes this collider so it hits once, and
 * plays the damage clip.
 */
using UnityEngine;
using System.Collections;

public class MiniGameObj : MonoBehaviour
{
	MiniGameStage MGSchash;
	public AudioSource se_damage;
	
	//最初だけ呼び出し
	public IEnumerator Start ()
	{
		MGSchash=(MiniGameStage)GameObject.Find("CameraGUI").GetComponent(typeof(MiniGameStage));
		// playSe plays through this object's own source; se_damage only supplies the clip.
		gameObject.AddComponent(typeof(AudioSource));
		
		//くるくる回るやつの条件
		if(this.name=="RotObj"){
			// Integer Random.Range excludes the max, so each axis turns 1–20 degrees per 0.03 s
			// step.
			Vector3 rotSpeed=new Vector3(Random.Range(1,21),Random.Range(1,21),Random.Range(1,21));
			while(true){
				//が回転
				transform.Rotate(rotSpeed.x,rotSpeed.y,rotSpeed.z);
				yield return new WaitForSeconds(0.03f);
			}
		}
		
		//飛び出して来る光線の条件
		if(this.name=="LineObj" || this.name=="LineObj(Clone)"){
			Transform playerTrans=GameObject.FindGameObjectWithTag("Player").transform;
			transform.LookAt(playerTrans);
			// 20–200 units per second.
			int speed=Random.Range(20,201);
			
			while(true){
				//飛んで来るように
				transform.Translate(0,0,speed*Time.deltaTime);
				
				yield return new WaitForSeconds(0.02f);
				
				//とんだら消去
				if(transform.position.z<0){
					Destroy(gameObject);
				}
			}
		}
		
	}
	
	//毎フレーム呼び出し
	public void Update ()
	{
		
	}
	
	public void OnTriggerEnter(Collider c){
		
		if(c.tag=="Player" && MGSchash.loopFlg){
			//プレイヤーダメージ処理
			playerDamege(30);
			//自分のコライダーを消去
			Destroy(gameObject.GetComponent(typeof(BoxCollider)));
			//自分のSE再生
			playSe(se_damage);
	   	}
		
	}
	
	
	
	//プレイヤーダメージ処理
	public void playerDamege(int m_dam){
		MGSchash.life-=m_dam;
		// Life 20 minus 30 gives -10, clamped to 0.
		if(MGSchash.life<=0)MGSchash.life=0;
	}
	
	//自分のAudioSourceで再生
	public void playSe(AudioSource m_audio){
		audio.clip=m_audio.clip;
		audio.Play();
	}
}

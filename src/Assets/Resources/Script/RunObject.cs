/*
 * Moves a runner-stage obstacle toward negative z at a fixed step and respawns it ahead when it
 * passes z -60. When the player touches it while the stage loop runs, it takes 10 life from the
 * player.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class RunObject : MonoBehaviour
{
	private ConRunStage CRSchash;
	
	private int speed;
	
	public AudioSource se_damage = null;
	
	private Transform myTrans;
	
	public RunObject ()
	{
		speed = 300;
	}
	
	// Use this for initialization
	public virtual IEnumerator Start ()
	{
		this.gameObject.AddComponent( typeof(AudioSource) );
		Transform playerTrans = null;
		
		myTrans = transform;
		
		playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
		
		CRSchash = (ConRunStage)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConRunStage));
		
		posChange ();
		if(name == "SlowOBJ_L" || name == "SlowOBJ_R"){
			speed = 100;
		}
		// Each 0.03 s step moves speed*0.03 units, or 9 units at speed 300, which is about speed
		// units per second.
		while(true){
			Vector3 pos = myTrans.position;
			pos.z -= speed * 0.03f;
			myTrans.position = pos;
			if(myTrans.position.z < -60){
			posChange();
			}
			yield return new WaitForSeconds(0.03f);
		}
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	
	}
	
	public virtual void OnTriggerEnter(Collider c){
		// Damage counts only while the stage's loop flag is set.
		if(c.tag == "Player" && CRSchash.loopFlg){
			playerDamege(10);
			playSe(se_damage);
		}
	}
	
	public virtual void playerDamege(int m_dam){
		CRSchash.life -= m_dam;
		// Life is floored at 0.
		if(CRSchash.life <= 0){
			CRSchash.life = 0;
		}
	}
	
	public virtual void posChange(){
		// Side objects respawn at x -500..-100 or 100..500 and z 600..1500. Others respawn at x
		// -150..150 and z 300..999; the integer Random.Range excludes its maximum.
		if(name == "SlowOBJ_L"){
			Vector3 pos = myTrans.position;
			pos.x = Random.Range (-500,-100);
			pos.z = Random.Range (600,1500);
			myTrans.position = pos;
		}else if(name == "SlowOBJ_R"){
			Vector3 pos = myTrans.position;
			pos.x = Random.Range (100,500);
			pos.z = Random.Range (600,1500);
			myTrans.position = pos;
		}else{
			Vector3 pos = myTrans.position;
			pos.x = Random.Range (-150,151);
			pos.z = Random.Range (300,1000);
			myTrans.position = pos;
		}
	}
	
	public virtual void playSe(AudioSource m_audio){
		audio.clip = m_audio.clip;
		audio.Play ();
	}
}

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
		while(true){
			float z = 0;
			float k = z = myTrans.position.z - speed * 0.03f;
			Vector3 _extVarr = myTrans.position; _extVarr.z = k; myTrans.position = _extVarr;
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
		if(c.tag == "Player" && CRSchash.loopFlg){
			playerDamege(10);
			playSe(se_damage);
		}
	}
	
	public virtual void playerDamege(int m_dam){
		CRSchash.life -= m_dam;
		if(CRSchash.life <= 0){
			CRSchash.life = 0;
		}
	}
	
	public virtual void posChange(){
		if(name == "SlowOBJ_L"){
			int k = 0;
			int k_V44 = Random.Range (-500,-100);
			Vector3 _extVarr_P = myTrans.position; _extVarr_P.x = k = k_V44; myTrans.position = _extVarr_P;
			int z = 0;
			int k_V44_X = Random.Range (600,1500);
			Vector3 _extVarr_P_X = myTrans.position; _extVarr_P_X.z = z = k_V44_X; myTrans.position = _extVarr_P_X;
		}else if(name == "SlowOBJ_R"){
			int k = 0;
			int k_V44 = Random.Range (100,500);
			Vector3 _extVarr_P = myTrans.position; _extVarr_P.x = k = k_V44; myTrans.position = _extVarr_P;
			int z = 0;
			int k_V44_X = Random.Range (600,1500);
			Vector3 _extVarr_P_X = myTrans.position; _extVarr_P_X.z = z = k_V44_X; myTrans.position = _extVarr_P_X;
		}else{
			int k = 0;
			int k_V44 = Random.Range (-150,151);
			Vector3 _extVarr_P = myTrans.position; _extVarr_P.x = k = k_V44; myTrans.position = _extVarr_P;
			int z = 0;
			int k_V44_X = Random.Range (300,1000);
			Vector3 _extVarr_P_X = myTrans.position; _extVarr_P_X.z = z = k_V44_X; myTrans.position = _extVarr_P_X;
		}
	}
	
	public virtual void playSe(AudioSource m_audio){
		audio.clip = m_audio.clip;
		audio.Play ();
	}
}

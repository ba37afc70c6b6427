/*
 * Mid-height trigger. While the player stays inside, each physics step has a one in attackPar
 * chance (50, or 20 past stage 40) to make a titan that is neither dead nor attacking play
 * "tyuudan", followed by "wark2".
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class ConTitanAEmid : MonoBehaviour {
	
	// Use this for initialization
	private GameObject thisTitan;
	private ConTitan2 CTcash;
	private int attackPar;
	
	public ConTitanAEmid(){
		this.attackPar = 50;
	}
	
	public virtual void Start(){
		this.thisTitan = this.transform.parent.gameObject;
		this.CTcash = (ConTitan2)this.thisTitan.GetComponent(typeof(ConTitan2));
		if (PlayerPrefs.GetInt("currentStage",1) > 40)
			this.attackPar = 20;
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void OnTriggerStay(Collider c){
		if ((c.tag == "Player") && (Random.Range(0, this.attackPar) == 1) && !this.CTcash.deadFlg && !this.CTcash.attackFlg){
			//引っかき
			this.thisTitan.animation.CrossFade("tyuudan");
			// CrossFadeQueued waits for "tyuudan" to end before returning to "wark2"; ConTitanHold
			// counts "tyuudan" as an animation that catches the player.
			this.thisTitan.animation.CrossFadeQueued("wark2");
		}
	}
}

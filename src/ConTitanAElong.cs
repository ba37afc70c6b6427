/*
 * Lower-body trigger that can make the parent titan lunge at the player. Any lunge needs both
 * footL2 and footR2 on ConTitan2 to be positive, and uses the same chance roll and dead/attacking
 * checks as the other attack triggers. titan_super draws from two lunges, one of them only past
 * stage 40; every other titan has a single lunge.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class ConTitanAElong : MonoBehaviour {
	
	// Use this for initialization
	private GameObject thisTitan;
	private ConTitan2 CTcash;
	private int attackPar;
	private int stage;
	/// <summary>
	/// Holds the latest 0..9 roll for titan_super; only 1 and 2 lead to an attack, so most
	/// successful chance rolls for it only queue "wark2".
	/// </summary>
	private int tmpPatarn;
	
	public ConTitanAElong(){
		this.attackPar = 50;
		this.stage = 1;
		this.tmpPatarn = 1;
	}
	
	public virtual void Start(){
		this.thisTitan = this.transform.parent.gameObject;
		this.CTcash = (ConTitan2)this.thisTitan.GetComponent(typeof(ConTitan2));
		this.stage = PlayerPrefs.GetInt("currentStage",1);
		if (this.stage > 40){
			this.attackPar = 20;
		}
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void OnTriggerStay(Collider c){
		if ((c.tag == "Player") && (Random.Range(0, this.attackPar) == 1) && !this.CTcash.deadFlg && !this.CTcash.attackFlg){
			if ((this.thisTitan.gameObject.name == "titan_super(Clone)") || (this.thisTitan.gameObject.name == "titan_super")){
				// Example: a roll of 2 at stage 30 plays nothing, because "roring" needs a stage
				// above 40.
				this.tmpPatarn = Random.Range(0, 10);
				if ((this.CTcash.footL2 > 0) && (this.CTcash.footR2 > 0)){
					if (this.tmpPatarn == 1)
						this.thisTitan.animation.CrossFade("headSliding");
					else if (this.tmpPatarn == 2 && (this.stage > 40))
						this.thisTitan.animation.CrossFade("roring");
				}
			}
			else if ((this.CTcash.footL2 > 0) && (this.CTcash.footR2 > 0))
				this.thisTitan.animation.CrossFade("headSliding");
			// Queued even when no attack was faded in, for example when either foot value is zero
			// or below.
			this.thisTitan.animation.CrossFadeQueued("wark2");
		}
	}
}

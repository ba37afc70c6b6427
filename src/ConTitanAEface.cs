/*
 * Face-level counterpart of the foot trigger. The name of this trigger object (F, L or R) decides
 * which bite the parent titan plays when the player lingers inside, the chance roll succeeds, and
 * ConTitan2 shows it is neither dead nor attacking.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class ConTitanAEface : MonoBehaviour {
	
	// Use this for initialization
	private GameObject thisTitan;
	private ConTitan2 CTcash;
	/// <summary>
	/// Chance is one in attackPar per physics step: 50 by default, and 20 for titan_woman or for
	/// any stage past 40.
	/// </summary>
	private int attackPar;
	
	public ConTitanAEface(){
		this.attackPar = 50;
	}
	
	public virtual void Start(){
		this.thisTitan = this.transform.parent.gameObject;
		this.CTcash = (ConTitan2)this.thisTitan.GetComponent(typeof(ConTitan2));
		if ((this.thisTitan.name == "titan_woman") || (this.thisTitan.name == "titan_woman(Clone)"))
			this.attackPar = 20;
		if (PlayerPrefs.GetInt("currentStage",1) > 40) this.attackPar = 20;
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void OnTriggerStay(Collider c){
		if ((c.tag == "Player") && (Random.Range(0, this.attackPar) == 1) && !this.CTcash.deadFlg && !this.CTcash.attackFlg){
			// For the F trigger, Random.Range(0, 2) returns 0 or 1, a coin toss between "maepaku"
			// and "uepaku2". A trigger with any other name starts no bite but still queues
			// "wark2".
			if (this.gameObject.name == "TitanAEfaceF")
				if (Random.Range(0, 2) == 1)
					this.thisTitan.animation.CrossFade("maepaku");
				else
					this.thisTitan.animation.CrossFade("uepaku2");
			else if (this.gameObject.name == "TitanAEfaceL")
				this.thisTitan.animation.CrossFade("hidaripaku");
			else if (this.gameObject.name == "TitanAEfaceR")
				this.thisTitan.animation.CrossFade("migipaku");
			this.thisTitan.animation.CrossFadeQueued("wark2");
		}
	}
}

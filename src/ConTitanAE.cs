/*
 * Lets a titan start a foot-level attack when the player stays inside this child trigger. Start
 * finds the parent titan, its ConTitan2 and the saved stage. On each physics step with the player
 * inside, a chance roll runs; if it succeeds and the titan is neither dead nor already attacking,
 * the titan cross-fades into an attack and queues "wark2" after it.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class ConTitanAE : MonoBehaviour {
	
	// Use this for initialization
	private GameObject thisTitan;
	private ConTitan2 CTcash;
	/// <summary>
	/// Upper bound of the chance roll: Random.Range(0, attackPar) == 1 succeeds once in attackPar
	/// physics steps, so 40 gives 1 in 40, and 20 past stage 40 doubles the rate.
	/// </summary>
	private int attackPar;
	private int stage;
	
	public ConTitanAE(){
		this.attackPar = 40;
		this.stage = 1;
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
			if ((this.thisTitan.gameObject.name == "titan_armor(Clone)") || (this.thisTitan.gameObject.name == "titan_armor")){
				// The int Random.Range excludes its maximum, so rnd is 1, 2 or 3. Two of three
				// pick "asimoto"; rnd 1 picks "hissatu" only past stage 40, otherwise no attack
				// starts but "wark2" is still queued.
				int rnd = Random.Range(1, 4);
				if (rnd > 1)
					this.thisTitan.animation.CrossFade("asimoto");
				else if ((rnd == 1) && (this.stage > 40))
					this.thisTitan.animation.CrossFade("hissatu");
			}
			else
				this.thisTitan.animation.CrossFade("asimoto");
			this.thisTitan.animation.CrossFadeQueued("wark2");
		}
	}
}

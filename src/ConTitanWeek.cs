/*
 * Weak-point trigger on a titan. Entry by a collider tagged "AttackEria" can kill it through
 * titanDead, which sets hitWeekFlg, plays the slash and down sounds and spawns a "blood2" effect.
 * A kill needs isPlayerBack (set by ConTitanHaigo), no "maepaku" playing and no earlier kill. In
 * "online_stage" the main camera's ConChara2 must also be in an attack or kick state. Start sizes
 * the box by game level and finds the titan as the nearest ancestor with ConTitan2.
 */
using UnityEngine;
using System;

[Serializable]
public class ConTitanWeek : MonoBehaviour {
	
	// Use this for initialization
	public bool hitWeekFlg;
	
	private ConTitanHead CTHcash;
	private Transform myTrans;
	private GameObject thisTitan;
	
	public AudioSource se_zangeki2;
	
	public AudioSource se_tDown;
	/// <summary>
	/// Written by ConTitanHaigo's trigger; it stays true on game level 1.
	/// </summary>
	public bool isPlayerBack;
	private int hit;
	private ConChara2 CC2cash;
	
	public virtual void Start(){
		this.gameObject.AddComponent(typeof(AudioSource));
		this.myTrans = this.transform;
		this.serachThisTitan();
		this.CC2cash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2");
		int gameLv = PlayerPrefs.GetInt("gameLV",2);
		if (gameLv == 1){
			// Easier levels get a larger weak point: 0.4×0.5×0.4 on level 1 and 0.3×0.4×0.3 on
			// level 2. Other levels keep the prefab's size.
			this.colChange(this.gameObject, 0.4f, 0.5f, 0.4f);
		}else if (gameLv == 2){
			this.colChange(this.gameObject, 0.3f, 0.4f, 0.3f);
		}
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void OnTriggerEnter(Collider c){
		// The condition reduces to !isOnline() || isAttack(): offline any entry passes, and online
		// the player must be attacking.
		if ((this.isAttack() && this.isOnline()) || !this.isOnline()){
			if ((c.tag == "AttackEria") && !this.thisTitan.animation.IsPlaying("maepaku") && !this.hitWeekFlg && this.isPlayerBack)
				if ((this.thisTitan.name == "titan_woman") || (this.thisTitan.name == "titan_woman(Clone)")){
					// titan_woman blocks while "gard" plays, unless armL and armR of its ConTitan2
					// have both dropped to zero or below.
					if (!this.thisTitan.animation.IsPlaying("gard")){
						this.titanDead();
					}else if (((ConTitan2)this.thisTitan.GetComponent(typeof(ConTitan2))).armL <= 0 && ((ConTitan2)this.thisTitan.GetComponent(typeof(ConTitan2))).armR <= 0){
						this.titanDead();
					}
				}else{
				this.titanDead();
				}
		}
	}
	
	public virtual void traceEnd(){
		// Stops head tracking by setting endFlg on the first ConTitanHead found under this
		// object's parent.
		this.CTHcash = (ConTitanHead)this.myTrans.parent.GetComponentInChildren(typeof(ConTitanHead));
		this.CTHcash.endFlg = true;
	}
	
	public virtual void serachThisTitan(){
		this.thisTitan = this.gameObject;
		while(this.thisTitan.GetComponent(typeof(ConTitan2)) == null)
			this.thisTitan = this.thisTitan.transform.parent.gameObject;
	}
	
	public virtual void colChange(GameObject m_obj, float m_x, float m_y, float m_z){
		((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size = new Vector3(m_x, m_y, m_z);
	}
	
	public virtual void titanDead(){
		// Set first, so any later entry is rejected by the hitWeekFlg check in OnTriggerEnter.
		this.hitWeekFlg = true;
		// The sounds start only if this object's added AudioSource is idle; se_tDown plays on its
		// own source, while se_zangeki2 lends its clip.
		if (!this.audio.isPlaying){
			this.playSe(this.se_zangeki2);
			this.se_tDown.Play();
		}
		GameObject hitObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("blood2", typeof(GameObject)), this.gameObject.transform.position, Quaternion.identity);
		Quaternion localRotation = hitObj.transform.localRotation;
		// x, y and z are zeroed while w is kept; Rotate then turns the effect 180 degrees about y,
		// and parenting it beside this trigger makes it follow the titan.
		localRotation.z = localRotation.y = localRotation.x = 0;
		hitObj.transform.localRotation = localRotation;
		hitObj.transform.Rotate(new Vector3(0, 180, 0));
		hitObj.transform.parent = this.gameObject.transform.parent;
	}
	
	public virtual bool isOnline(){
		return Application.loadedLevelName == "online_stage";
	}
	
	public virtual bool isAttack(){
		// animeState is a byte, so each enum member is cast to byte for the compare; eight states
		// are accepted: three attacks, the jump attack and four kicks.
		return this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.ATTACK1 || this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.ATTACK2 || this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.ATTACK3 || this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.JUMPATTACK || this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK1 || this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK2 || this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK3 || this.CC2cash.animeState == (byte)ConChara2.AnimeStateEnum.KICK4;
	}
	
	public virtual void playSe(AudioSource m_audio){
		this.audio.clip = m_audio.clip;
		this.audio.Play();
	}
}

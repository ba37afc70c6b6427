/*
 * Damage trigger on a titan body part. When the player enters during a grab or strike animation,
 * it plays a sound and lowers life on the main camera's ConChara2. Start finds the player, that
 * ConChara2 and the nearest ancestor holding ConTitan2. It then fixes an extra-damage mode from
 * the stage and reads the game level. Each hit goes through playerDamege, which takes a base
 * amount. addDamage then adds stage damage and gameLvDamage adds level damage, before life is
 * floored at zero.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class ConTitanHold : MonoBehaviour {
	
	// Use this for initialization
	public bool cathPlayerFlg;
	private Transform playerPos;
	private Transform myPos;
	public bool titanDeadFlg;
	private ConChara2 cc2Chash;
	private int dassyutuMax;
	private GameObject thisTitan;
	/// <summary>
	/// 0 up to stage 40, 1 above 40, 2 above 60; set once by damageModeFix in Start.
	/// </summary>
	private int addDamageMode;
	/// <summary>
	/// The constructor's 1 is replaced in Start by the "gameLV" pref, which defaults to 2.
	/// </summary>
	private int gameLv;
	
	public AudioSource se_hold;
	
	public AudioSource se_damage;
	
	public ConTitanHold(){
		this.dassyutuMax = 10;
		this.gameLv = 1;
	}
	
	public virtual void Start(){
		this.init();
		this.serachThisTitan();
		this.damageModeFix();
		gameLv = PlayerPrefs.GetInt("gameLV",2);
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void init(){
		this.playerPos = GameObject.FindGameObjectWithTag("Player").transform;
		this.myPos = this.transform;
		this.cc2Chash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(ConChara2));
		// Adds the AudioSource that playSe drives; se_hold and se_damage only lend their clips to
		// it.
		this.gameObject.AddComponent(typeof(AudioSource));
		this.audio.playOnAwake = false;
	}
	
	public virtual void OnTriggerEnter(Collider c){
		// The !audio.isPlaying check acts as a cooldown: no new hit counts until the previous
		// sound has ended.
		if (c.tag == "Player" && !this.audio.isPlaying && this.isHoldOn()){
			//引っかかっている時のアニメーションの時
			if (this.isArmor()){
				//アーマーなら
				this.playSe(se_damage);
				this.playerDamege(30);
			}else{
				this.playSe(se_hold);
			}
			// Armor titans already took 30 in the branch above. titan_super and titan_woman take
			// 30 here, and all others take 10. These amounts apply only when ConChara2.titanFlg is
			// off.
			if (this.thisTitan.name == "titan_super" || this.thisTitan.name == "titan_super(Clone)" || this.thisTitan.name == "titan_woman" || this.thisTitan.name == "titan_woman(Clone)"){
				//痛い時
				this.playerDamege(30);
			}
			else if (!this.isArmor()){
				//痛くない時
				this.playerDamege(10);
			}
		}//引っかかる判定
		else if(c.tag == "Player" && this.isArmor() && !this.audio.isPlaying){
			//アーマーモード時
			if (thisTitan.animation.IsPlaying("migipaku") || thisTitan.animation.IsPlaying("hidaripaku") || thisTitan.animation.IsPlaying("maepaku")){
				this.playSe(se_damage);
				this.playerDamege(40);
			}
		}
	}
	
	public virtual void colChange(float m_x, float m_y, float m_z){
		((BoxCollider)this.GetComponent(typeof(BoxCollider))).size = new Vector3(m_x, m_y, m_z);
	}
	
	public virtual void serachThisTitan(){
		this.thisTitan = this.gameObject;
		// Climbs parents until one carries ConTitan2; some ancestor must have it, because the root
		// has no parent to climb to.
		while(this.thisTitan.GetComponent(typeof(ConTitan2)) == null)
			this.thisTitan = this.thisTitan.transform.parent.gameObject;
	}
	
	public virtual bool isHoldAnime(){
		// Wider than isHoldOn: it also covers "maepaku" and "headSliding", and "uepaku" only for a
		// titan object named "50".
		return this.thisTitan.animation.IsPlaying("asimoto") || this.thisTitan.animation.IsPlaying("maepaku") || this.thisTitan.animation.IsPlaying("tyuudan") || this.thisTitan.animation.IsPlaying("joudan") || this.thisTitan.animation.IsPlaying("headSliding") || (this.thisTitan.name == "50" && this.thisTitan.animation.IsPlaying("uepaku"));
	}
	
	public virtual bool isHoldOn(){
		return this.thisTitan.animation.IsPlaying("asimoto") || this.thisTitan.animation.IsPlaying("tyuudan") || this.thisTitan.animation.IsPlaying("joudan");
	}
	
	/// <summary>
	/// With titanFlg set, m_dam is ignored and a random base is used: 3..10 for the big titans,
	/// 1..10 for the rest. Example on foot at stage 50, level 2, m_dam 30: 30, plus
	/// Random.Range(10,11) = 10 from addDamage, plus 10 from gameLvDamage, gives 50; at stage 70,
	/// mode 2 adds 30 instead, giving 70.
	/// </summary>
	public virtual void playerDamege(int m_dam){
		//騎乗時のGUIダメージ
		if (this.cc2Chash.titanFlg){	
			if (this.isSpTitan()){
				//超大型
				this.cc2Chash.life -= Random.Range(3,11);
				this.addDamage(3,11);
			} else {
				//大型以下
				this.cc2Chash.life -= Random.Range(1,11);
				this.addDamage(1,11);
			}
		}else{
			this.cc2Chash.life -= m_dam;
			this.addDamage(10,11);
		}
		// Runs after addDamage and gameLvDamage, so their extra damage is floored as well.
		if (this.cc2Chash.life <= 0)
			this.cc2Chash.life = 0;
	}
	
	public virtual bool isArmor(){
		return this.thisTitan.name == "titan_armor" || this.thisTitan.name == "titan_armor(Clone)";
	}
	
	public virtual bool isSpTitan(){
		return this.thisTitan.name == "titan_super" || this.thisTitan.name == "titan_super(Clone)" || this.thisTitan.name == "titan_armor" || this.thisTitan.name == "titan_armor(Clone)" || this.thisTitan.name == "titan_woman" || this.thisTitan.name == "titan_woman(Clone)";
	}
	
	public virtual void addDamage(int m_min, int m_max){
		// The int Random.Range excludes m_max, so (10,11) always yields 10. Mode 2 shifts both
		// ends by 20, and mode 0 adds nothing.
		if (this.addDamageMode == 1)
			this.cc2Chash.life -= Random.Range(m_min,m_max);
		else if (this.addDamageMode == 2)
			this.cc2Chash.life -= Random.Range(m_min+20,m_max+20);
		this.gameLvDamage();
	}
	
	public virtual void damageModeFix(){
		int currentStage;
		currentStage = PlayerPrefs.GetInt("currentStage",1);
		if (currentStage > 60)
			this.addDamageMode = 2;
		else if (currentStage > 40)
			this.addDamageMode = 1;
	}
	
	/// <summary>
	/// Level 3 adds 10 when titanFlg is set and 20 otherwise, level 2 adds 5 or 10, and level 1
	/// adds nothing.
	/// </summary>
	public virtual void gameLvDamage(){
		if (this.gameLv == 3)//難しいので、ダメージアップ
			if (this.cc2Chash.titanFlg)//馬なら
				this.cc2Chash.life -= 10;
			else
				this.cc2Chash.life -= 20;
		else if (this.gameLv == 2)//通常なら通常ダメージ
			if (this.cc2Chash.titanFlg)
				this.cc2Chash.life -= 5;
			else
				this.cc2Chash.life -= 10;
	}
	
	/// <summary>
	/// Swaps the clip on this object's single AudioSource, so a new sound cuts off the one playing.
	/// </summary>
	public virtual void playSe(AudioSource m_audio){
		this.audio.clip = m_audio.clip;
		this.audio.Play();
	}
}

/*
 * Tutorial weak point. The first "AttackEria" entry plays the slash sound, makes the parent play
 * "down" and lowers titanList on the main camera's ConChara2 by one, never below zero.
 */
using System;
using UnityEngine;

[Serializable]
public class ConTutrialWeek : MonoBehaviour {
	
	public AudioSource se_zangeki2;
	//チュートリアルでうなじ検知
	private bool hit;
	
	// Use this for initialization
	public virtual void Start(){
		// playSe plays clips through this added AudioSource.
		this.gameObject.AddComponent(typeof(AudioSource));
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void OnTriggerEnter(Collider c){
		if ((c.tag == "AttackEria") && !this.hit){
			this.playSe(this.se_zangeki2);
			this.hit = true;
			this.transform.parent.animation.CrossFade("down");
			ConChara2 cColcash = (ConChara2)GameObject.FindGameObjectWithTag("MainCamera").GetComponent("ConChara2");
			cColcash.titanList = cColcash.titanList-1;
			if(cColcash.titanList <= 0 )cColcash.titanList = 0;
		}
	}
	
	public virtual void playSe(AudioSource m_audio){
		this.audio.clip = m_audio.clip;
		this.audio.Play();
	}
}

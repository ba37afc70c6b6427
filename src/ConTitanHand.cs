/*
 * Turns a titan hand toward the player in LateUpdate while traceFlg is set and endFlg is not.
 */
using UnityEngine;
using System;

[Serializable]
public class ConTitanHand : MonoBehaviour {
	
	// Use this for initialization
	private Transform playerPos;
	private Transform myPos;
	public bool traceFlg;
	public bool endFlg;
	
	public virtual void Start(){
		this.init();
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	/// <summary>
	/// LateUpdate runs after the animation pose for the frame is applied, so the aim overrides the
	/// animated rotation.
	/// </summary>
	public virtual void LateUpdate(){
		if (this.traceFlg && !this.endFlg){
			this.tracePlayer();
		}
	}
	
	public virtual void init(){
		this.playerPos = GameObject.FindGameObjectWithTag("Player").transform;
		this.myPos = this.transform;
	}
	
	public virtual void tracePlayer(){
		this.transform.LookAt(this.playerPos);
		// Rotate works in local space by default, so this fixed offset is applied relative to the
		// LookAt pose.
		this.transform.Rotate(new Vector3(-60,99,0));
	}
}

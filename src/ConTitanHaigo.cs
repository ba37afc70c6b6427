/*
 * Back-side trigger that tells the titan's ConTitanWeek whether the player is behind it.
 * ConTitanWeek needs isPlayerBack before a hit can kill. On game level 1 the flag is forced true,
 * so the player always counts as behind.
 */
using UnityEngine;
using System;

[Serializable]
public class ConTitanHaigo : MonoBehaviour {
	
	// Use this for initialization
	private ConTitanWeek CTWchash;
	private int gameLv;
	
	public ConTitanHaigo(){
		this.gameLv = 2;
	}
	
	/// <summary>
	/// The lookup runs in Awake so CTWchash is set before Start and the trigger callbacks use it;
	/// it takes the first ConTitanWeek found under the parent.
	/// </summary>
	public virtual void Awake(){
		this.serachThisTitan();
	}
	
	public virtual void Start(){
		gameLv = PlayerPrefs.GetInt("gameLV",2);
		if (gameLv == 1)
			this.CTWchash.isPlayerBack = true;
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void OnTriggerEnter(Collider c){
		if (c.tag == "Player")
			this.CTWchash.isPlayerBack = true;
	}
	
	public virtual void OnTriggerExit(Collider c){
		if (c.tag == "Player"){
			this.CTWchash.isPlayerBack = false;
			// On level 1 the flag is restored at once, so leaving the trigger never clears it.
			if (gameLv == 1)
				this.CTWchash.isPlayerBack = true;
		}
	}
	
	public virtual void serachThisTitan(){
		this.CTWchash = (ConTitanWeek)this.transform.parent.GetComponentInChildren(typeof(ConTitanWeek));
	}
}

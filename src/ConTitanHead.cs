/*
 * Turns a titan head toward the player in LateUpdate while traceFlg is on and endFlg is off;
 * ConTitanWeek.traceEnd sets endFlg to stop it. tracePlayer keeps only the turn about y and clamps
 * it to a set range.
 */
using UnityEngine;
using System;

[Serializable]
public class ConTitanHead : MonoBehaviour {
	
	// Use this for initialization
	private Transform playerPos;
	private Transform myPos;
	private int traceDistance;
	public bool traceFlg;
	public bool endFlg;
	
	public ConTitanHead(){
		this.traceDistance = 15;
	}
	
	public virtual void Start(){
		this.init();
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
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
		Quaternion localRotation;
	
		this.transform.LookAt(this.playerPos);
		// Zeroing the z and then the x quaternion component drops tilt and roll from the LookAt
		// result. These are raw quaternion parts, not angles.
		localRotation = this.transform.localRotation;
		localRotation.z = 0;
		this.transform.localRotation = localRotation;
		localRotation = this.transform.localRotation;
		localRotation.x = 0;
	
		this.transform.localRotation = localRotation;
		// The turn is clamped between -0.2 and 0.3 in the y component. Example: a LookAt that
		// leaves y at 0.45 is set to 0.3, and one at -0.5 becomes -0.2.
		if (this.transform.localRotation.y > 0.3f)
		{
			localRotation = this.transform.localRotation;
			localRotation.y = 0.3f;
			this.transform.localRotation = localRotation;
		}
		else if (this.transform.localRotation.y < -0.2f)
		{
			localRotation = this.transform.localRotation;
			localRotation.y = -0.2f;
			this.transform.localRotation = localRotation;
		}
	}
}

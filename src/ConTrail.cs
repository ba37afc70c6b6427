/*
 * One-shot setup. If the "effectSet" pref is 1, its default, it hands this object's TrailRenderer
 * to the ConChara2 on "CameraGUI": as trailR for an object named "TrailR", and as trailL for any
 * other name. It then removes itself, so with effects off the trail is never registered.
 */
using System;
using UnityEngine;

[Serializable]
public class ConTrail : MonoBehaviour {
	// Use this for initialization
	
	public virtual void Start(){
		if (PlayerPrefs.GetInt("effectSet",1) == 1){
			ConChara2 cc2Chash;
			cc2Chash = (ConChara2)GameObject.Find("CameraGUI").GetComponent(typeof(ConChara2));
			if (this.name == "TrailR")
				cc2Chash.trailR = (TrailRenderer)this.GetComponent(typeof(TrailRenderer));
			else
				cc2Chash.trailL = (TrailRenderer)this.GetComponent(typeof(TrailRenderer));
		}
		// Destroys only this component, leaving the GameObject and its TrailRenderer in place.
		UnityEngine.Object.Destroy(this);
	}
	
	public virtual void Update(){
	}
}

/*
 * Every 0.1 seconds, returns the object to its starting position unless touch is set.
 */
using UnityEngine;
using System.Collections;


[System.Serializable()]
public class PosReset : MonoBehaviour   {
	public bool touch=false;
	private Vector3 pos;
	
  public System.Collections.IEnumerator Start (){
  	 // Captured once, so the reset target never moves.
  	 pos = transform.position;
  	 while (true){
		if(!touch){
			transform.position = pos;
		}
		yield return new WaitForSeconds (0.1f);
	}
  }
}

/*
 * Turns a titan and periodically resizes its body collider. While any collider stays in this
 * trigger, the parent titan turns 20 degrees per second about y. A Start coroutine counts down a
 * random 5 to 30 seconds. It then grows the parent's BoxCollider to 3000 per side for 10 seconds,
 * shrinks it to 30×30×60, and restarts the count.
 */
using UnityEngine;
using System;
using Random = UnityEngine.Random;

[Serializable]
public class ConTitanWark : MonoBehaviour {
	
	// Use this for initialization
	private Transform parantPos;
	private GameObject titan;
	private int changeTime;
	
	public virtual System.Collections.IEnumerator Start(){
		this.titan = this.transform.parent.gameObject;
		this.parantPos = this.titan.transform;
		// Random.Range(5, 31) gives 5..30 ticks, each one second long.
		this.changeTime = Random.Range(5, 31);
		while(true){
			this.changeTime -= 1;
			if (this.changeTime <= 0){
				this.colChange(this.titan, 3000, 3000, 3000);
				yield return new WaitForSeconds(10);
				this.colChange(this.titan, 30, 30, 60);
				this.changeTime = Random.Range(5, 31);
			}
			// The endless loop always yields at least one second per pass, so it never stalls a
			// frame.
			yield return new WaitForSeconds(1);
		}
	}
	
	// Update is called once per frame
	public virtual void Update(){
	}
	
	public virtual void OnTriggerStay(Collider c){
		this.parantPos.Rotate(new Vector3(0, 20 * Time.deltaTime, 0));
	}
	
	public virtual void colChange(GameObject m_obj, float m_x, float m_y, float m_z){
		((BoxCollider)m_obj.GetComponent(typeof(BoxCollider))).size = new Vector3(m_x, m_y, m_z);
	}
}

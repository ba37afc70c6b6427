/*
 * A shot wire tip that has not stuck yet and hits anything but the player or a La, Ra, Lb or Rb
 * part turns kinematic, becomes a child of the struck collider and sets its hit flag on Rittai's
 * RittaiKidou2.
 */
using UnityEngine;
using System.Collections;

//ワイヤーの先端（Lb・Rb）
//撃った先端が物に刺さったら止めて、その物に付ける（巨人が倒れたらConTitan2が回収する）
[System.Serializable]
public class ConWireHit : MonoBehaviour
{
	private RittaiKidou2 RKchash;

	public virtual void Start(){
		RKchash = (RittaiKidou2)GameObject.Find("Rittai").GetComponent(typeof(RittaiKidou2));
	}

	public virtual void OnCollisionEnter(Collision col){
		// Any name but Lb counts as the right tip.
		bool wireL = (gameObject.name == "Lb");
		bool flying = wireL ? (RKchash.wireLbShot && !RKchash.wireLbHit) : (RKchash.wireRbShot && !RKchash.wireRbHit);
		//プレイヤーと立体機動の部品（La・Ra・Lb・Rb）には刺さらない
		if(flying && col.gameObject.tag != "Player" && System.Array.IndexOf(new[]{"La", "Ra", "Lb", "Rb"}, col.gameObject.name) < 0){
			rigidbody.isKinematic = true;
			transform.parent = col.collider.transform;
			if(wireL) RKchash.wireLbHit = true;
			else RKchash.wireRbHit = true;
		}
	}
}

/*
 * Runs on a child object of a titan and keeps the titan near ground level by polling this object's
 * height every 0.05 seconds. When this object sinks below y = -3, the titan's Y position is frozen
 * and raised 0.35 per tick. When it is above y = -2.5, Y is unfrozen and a downward velocity is
 * set. Nothing is adjusted while the titan controller's buttobasiFlg is set.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TitanAsimoto2 : MonoBehaviour
{
	private GameObject thisTitan;
	private ConTitan2 CTchash;

	public virtual IEnumerator Start() {
		serachThisTitan();
		Transform myPos =  null as Transform;
		myPos =  transform;
		Rigidbody titanRigid =  null as Rigidbody;
		titanRigid = thisTitan.rigidbody;
		Transform titanPos =  null as Transform;
		titanPos = thisTitan.transform;
		// Vertical velocity forced onto a non-kinematic titan whenever this object is above -2.5.
		// Between -3 and -2.5 neither branch runs, which leaves a dead band.
		var upSpeed = -50;
		while (true) {
			if (!CTchash.buttobasiFlg) {
				if (myPos.position.y < -3) {
					titanRigid.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
					// 7 * 0.05 gives a lift of 0.35 units per 0.05 s tick, about 7 units per
					// second.
					var position_y = titanPos.position.y + 7 * 0.05f;
					Vector3 position = (titanPos.position);
					position.y = position_y;
					(titanPos.position) = position;
				}
				else if (myPos.position.y > -2.5f) {
					titanRigid.constraints = RigidbodyConstraints.FreezeRotation;
					if (!titanRigid.isKinematic) {
						Vector3 velocity = titanRigid.velocity;
						velocity.y = upSpeed;
						titanRigid.velocity = velocity;
					}
				}
				// Runs after the height branches, so when both foot counters are 0 it always
				// clears the Y freeze set by the lift branch.
				if (CTchash.footL2 == 0 && CTchash.footR2 == 0) {
					titanRigid.constraints = RigidbodyConstraints.FreezeRotation;
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	/// <summary>
	/// Walks up the parent chain until it reaches the object carrying ConTitan2. If no ancestor has
	/// one, transform.parent eventually becomes null and the loop throws.
	/// </summary>
	public virtual void serachThisTitan() {
		thisTitan = gameObject;
		while (thisTitan.GetComponent(typeof(ConTitan2)) as ConTitan2 == null) {
			thisTitan = thisTitan.transform.parent.gameObject;
		}
		CTchash = thisTitan.GetComponent(typeof(ConTitan2)) as ConTitan2;
	}
	
	public virtual bool isOnline() {
		return Application.loadedLevelName == "online_stage";
	}
}

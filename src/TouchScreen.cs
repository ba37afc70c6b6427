/*
 * Every 0.01 seconds, casts a ray from this camera through the pointer and, on a hit, moves the
 * "hyoujunR" marker to the hit point if the pointer is on the right half of the screen, or
 * "hyoujunL" otherwise.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TouchScreen : MonoBehaviour
{
	public Transform obj;
	public Transform objL;
	public Ray ray;
	public RaycastHit hit;

	public virtual IEnumerator Start() {
		obj = GameObject.Find("hyoujunR").transform;
		objL = GameObject.Find("hyoujunL").transform;
		while (true) {
			ray = camera.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 10000)) {
				// Screen.width / 2 is integer division. With width 1025, x of 512 or more counts
				// as right.
				if (Input.mousePosition.x >= Screen.width / 2) {
					obj.position = hit.point;
				}
				else {
					objL.position = hit.point;
				}
			}
			yield return new WaitForSeconds(0.01f);
		}
	}
	
	public virtual void Update() {
	}
}

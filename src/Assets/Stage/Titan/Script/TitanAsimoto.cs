/*
 * Foot collider for a titan. It finds the ancestor holding ConTitan2, and on touching "Ground" it
 * pins that body's rotation and height, then nudges it upward while contact lasts.
 */
using UnityEngine;

[System.Serializable]
public class TitanAsimoto : MonoBehaviour
{
	private GameObject thisTitan;
	private ConTitan2 CTchash;
    public virtual void  Start()
	{
		serachThisTitan();
	}
    public virtual void  Update()
	{

	}
    public virtual void  OnCollisionEnter(Collision col)
	{
		if (col.gameObject.name == "Ground")
		{
			thisTitan.rigidbody.constraints =  RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionY;
		}
	}
    //オブジェクトに触れている間実行
	public virtual void OnCollisionStay(Collision col)
	{
		if (col.gameObject.name == "Ground")
		{
			// Raises the titan 7 units per second through its transform, bypassing the frozen Y
			// constraint.
			thisTitan.transform.position = new Vector3(thisTitan.transform.position.x,thisTitan.transform.position.y + 7*Time.deltaTime,thisTitan.transform.position.z); 
		}	
	}

											
  public virtual void  serachThisTitan()
	{
		thisTitan = this.gameObject;
		// Climbs parents until one has ConTitan2; if none has it, parent becomes null and this
		// throws.
		while (thisTitan.GetComponent(typeof(ConTitan2)) == null)
		{
			thisTitan = thisTitan.transform.parent.gameObject;
		}
		CTchash = (ConTitan2) thisTitan.GetComponent(typeof(ConTitan2));
	}
}

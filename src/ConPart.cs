/*
 * Detaches a titan limb whose life has run out, then regrows it. Start finds the owning ConTitan2
 * and spawns a loose copy of the limb flung with random force. After a wait, it grows the limb's
 * scale from 0.01 to 1, and LateUpdate applies that scale each frame. Once grown, partLife refills
 * the limb's life, feet also restore speed, and the component removes itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConPart : MonoBehaviour
{
	private float scale;
	private GameObject thisTitan;
	
	public ConPart()
	{
		scale = 0.01f;
	}
	
	public virtual IEnumerator Start()
	{
		// serachThisTitan must run first, because partOut, isSpTitan and the wait loop all read
		// thisTitan.
		serachThisTitan();
		partOut();
		if (name == "FootL2" || name == "FootR2")
		{
			// Feet wait one second per step until loop reaches 10. Ordinary titans start at -10 to
			// 0, giving 10 to 20 seconds; the four special titans start at 1 to 5, giving 5 to 9
			// seconds.
			int loop = UnityEngine.Random.Range(-10, 1);
			if (isSpTitan())
			{
				loop = UnityEngine.Random.Range(1, 6);
			}
			while (loop < 10)
			{
				// While both feet have zero life, the titan's rotation is frozen, checked once per
				// second during the wait.
				if (((ConTitan2)thisTitan.GetComponent(typeof(ConTitan2))).footL2 == 0 && ((ConTitan2)thisTitan.GetComponent(typeof(ConTitan2))).footR2 == 0)
				{
					thisTitan.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
				}
				yield return new WaitForSeconds(1);
				loop++;
			}
		}
		else
		{
			yield return new WaitForSeconds(UnityEngine.Random.Range(10, 21));
		}
		while (scale < 1)
		{
			// Each step adds the last frame's deltaTime, so at about 60 frames per second a step
			// adds roughly 0.017 and regrowth takes about 60 steps.
			scale += 1 * Time.deltaTime;
			if (scale > 1)
			{
				scale = 1;
			}
			yield return new WaitForSeconds(0.05f);
		}
		partLife();
		// Removes only this component; the limb object stays.
		Destroy(this);
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void LateUpdate()
	{
		if (name == "FootL2" || name == "FootR2")
		{
			// Feet keep y at 1, so a detached foot shrinks only in x and z.
			transform.localScale = new Vector3(scale, 1, scale);
		}
		else
		{
			transform.localScale = new Vector3(scale, scale, scale);
		}
	}
	
	public virtual void serachThisTitan()
	{
		thisTitan = gameObject;
		// Walks up parents until one has ConTitan2, so the limb must sit under such an object.
		while (thisTitan.GetComponent(typeof(ConTitan2)) == null)
		{
			thisTitan = thisTitan.transform.parent.gameObject;
		}
	}
	
	public virtual void partOut()
	{
		GameObject myPart = null;
		if (name == "FootL2" || name == "FootR2")
		{
			myPart = titanPart("foot");
			myPart.transform.position = new Vector3(myPart.transform.position.x, myPart.transform.position.y - 2, myPart.transform.position.z);
		}
		else
		{
			myPart = titanPart("arm");
		}
		// Integer Random.Range excludes the max, so each axis is -500 to 499. The same vector
		// drives a force and a torque five times as large, both in the part's local space.
		Vector3 rndPos = new Vector3(UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(-500, 500), UnityEngine.Random.Range(-500, 500));
		myPart.rigidbody.AddRelativeTorque(rndPos * 5, ForceMode.Acceleration);
		myPart.rigidbody.AddRelativeForce(rndPos);
		myPart.transform.localScale = thisTitan.transform.localScale;
	}
	
	public virtual void partLife()
	{
		ConTitan2 titan = (ConTitan2)thisTitan.GetComponent(typeof(ConTitan2));
		if (name == "FootL2")
		{
			titan.footL2 = titan.maxPartLife;
			partReburn();
		}
		else if (name == "FootR2")
		{
			titan.footR2 = titan.maxPartLife;
			partReburn();
		}
		else if (name == "ArmL2")
		{
			titan.armL = titan.maxPartLife;
		}
		else if (name == "ArmR2")
		{
			titan.armR = titan.maxPartLife;
		}
	}
	
	/// <summary>
	/// Picks the prefab by the titan's object name. titan_biest matches with or without (Clone),
	/// the others only as clones, and any other name gets the generic foot or arm.
	/// </summary>
	public virtual GameObject titanPart(string m_part)
	{
		GameObject myPart = null;
		if (m_part == "foot")
		{
			if (thisTitan.name == "titan_biest(Clone)" || thisTitan.name == "titan_biest")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_biest_foot", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else if (thisTitan.name == "titan_woman(Clone)")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_woman_foot", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else if (thisTitan.name == "titan_armor(Clone)")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_armor_foot", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else if (thisTitan.name == "titan_super(Clone)")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_super_foot", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_foot3", typeof(GameObject)), transform.position, Quaternion.identity);
			}
		}
		else
		{
			if (thisTitan.name == "titan_biest(Clone)" || thisTitan.name == "titan_biest")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_biest_arm", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else if (thisTitan.name == "titan_woman(Clone)")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_woman_arm", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else if (thisTitan.name == "titan_armor(Clone)")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_armor_arm", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else if (thisTitan.name == "titan_super(Clone)")
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_super_arm", typeof(GameObject)), transform.position, Quaternion.identity);
			}
			else
			{
				myPart = (GameObject) Instantiate(Resources.Load("titan_part/titan_arm", typeof(GameObject)), transform.position, Quaternion.identity);
			}
		}
		return myPart;
	}
	
	public virtual bool isSpTitan()
	{
		return thisTitan.gameObject.name == "titan_super(Clone)" || thisTitan.gameObject.name == "titan_armor(Clone)" || thisTitan.gameObject.name == "titan_woman(Clone)" || thisTitan.gameObject.name == "titan_biest(Clone)";
	}
	
	public virtual void partReburn()
	{
		ConTitan2 titan = (ConTitan2)thisTitan.GetComponent(typeof(ConTitan2));
		// Adds back maxSpeed / 2.5 and makes the result the new maximum: with speed 5 and maxSpeed
		// 10, speed becomes 9 and maxSpeed becomes 9.
		titan.speed = (int)(titan.speed + titan.maxSpeed / 2.5f);
		titan.rotSpeed = titan.rotSpeed + titan.maxRotSpeed / 2.5f;
		titan.maxSpeed = titan.speed;
		titan.maxRotSpeed = titan.rotSpeed;
	}
}

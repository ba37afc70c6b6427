/*
 * Gives spawned effects and pickups a lifetime or a looping motion, chosen by name, scene and
 * layer. Layer-1 objects, smoke and unmatched names are destroyed after a fixed delay, while
 * chains, cloned key words and the tutorial titan loop forever.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ThisDestroy : MonoBehaviour
{
    public virtual IEnumerator  Start()
	{
		bool runKeyWord = false;
		if ((this.gameObject.name == "KeyWordOBJ") || (this.gameObject.name == "KeyWordOBJ(Clone)"))
		{
		
			if (Application.loadedLevelName == "run")
			{
				// Int Random.Range excludes its maximum, so x runs from -30 to 29 and z from 1000
				// to 3999.
				transform.position = new Vector3(Random.Range(-30, 30), 0, Random.Range(1000, 4000));
				runKeyWord = true;
			}
			else
			{
				transform.position = new Vector3(Random.Range(-199, 196), Random.Range(60, 3000), Random.Range(-100, 295));
			}
		}
		if (this.gameObject.layer == 1)
		{
			yield return new WaitForSeconds(3);
			Destroy(this.gameObject);
		}
		else if (this.gameObject.name == "ChangeSmoke(Clone)" || this.gameObject.name == "ChangeSmoke")
		{
			yield return new WaitForSeconds(2.9f);
			Destroy(this.gameObject);
		}
		else
		{
			if (this.gameObject.name == "chain")
			{
				while (true)
				{
					if (Application.loadedLevelName != "title")
					{
						transform.Rotate(new Vector3(0, 1, 0));
					}
					else
					{
						transform.Rotate(new Vector3(0, 7, 0));
					}
					yield return new WaitForSeconds(0.03f);

				}
			}
		
			else if (this.gameObject.name == "KeyWordOBJ(Clone)")
			{
				// Only the clone name loops here; a plain "KeyWordOBJ" is repositioned but falls
				// through to the 2 second destroy. In run it moves 3 units toward negative z per
				// step.
				while (true)
				{
						transform.Rotate(new Vector3(0, 5, 0));
						if (runKeyWord)
						{
							transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z-100*0.03f);
						}
					yield return new WaitForSeconds(0.03f);
				}
			}
			else if (this.gameObject.name == "tutroal_titan")
			{
				Transform playerPos = GameObject.FindGameObjectWithTag("Player").transform;
				Transform myPos = this.transform;
				GameObject textObj = myPos.Find("Text_weakPoint").gameObject;
				while (true)
				{
					textObj.transform.LookAt(playerPos.position);
					// LookAt aims the label's forward at the player, and the 180 degree turn flips
					// it to face them; it shows only within 100 units.
					textObj.transform.Rotate(new Vector3(0, 180, 0));
					if (Vector3.Distance(playerPos.position, myPos.position) > 100)
						textObj.active = false;
					else
						textObj.active = true;
					yield return new WaitForSeconds(0.1f);
				}
			}				
			yield return new WaitForSeconds(2);
			Destroy(this.gameObject);
		}
	}
    public virtual void  Update()
	{

	}
}

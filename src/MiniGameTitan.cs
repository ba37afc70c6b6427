/*
 * Drives a giant enemy in a mini-game. While idle it walks toward one of two end markers, HajiL
 * and HajiR, and switches to the other on touching one. During an attack it turns toward the
 * player instead. Start's coroutine loops while the MiniGameStage on CameraGUI keeps loopFlg true:
 * it waits one to three seconds, plays one of three attack animations and spawns objects at the
 * hand positions 0.2 s in. The coroutine sets attackFlg, and move reads it each Update to choose
 * between walking and facing the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MiniGameTitan : MonoBehaviour
{
	private Transform handRpos;

	private Transform handLpos;

	private Transform myTrans;

	private Transform hajiL;

	private Transform hajiR;

	private Transform vectorPos;

	private Transform playerTrans;

	private bool attackFlg;

	public virtual void Awake()
	{
		hajiL = GameObject.Find("HajiL").transform;
		hajiR = GameObject.Find("HajiR").transform;
		// The first walk heads toward HajiL.
		vectorPos = hajiL;
	}

	public virtual IEnumerator Start()
	{
		this.animation["wark2"].speed = 0.5f;
		handRpos = GameObject.Find("OyaR1").transform;
		handLpos = GameObject.Find("OyaL1").transform;
		myTrans = this.transform;
		playerTrans = GameObject.FindGameObjectWithTag("Player").transform;
		MiniGameStage MGSchash = (MiniGameStage)GameObject.Find("CameraGUI").GetComponent(typeof(MiniGameStage));
		// Play-once wrap mode lets the queued wark2 follow each attack.
		this.animation["nageL"].wrapMode = WrapMode.Once;
		this.animation["nageR"].wrapMode = WrapMode.Once;
		this.animation["tyuudan"].wrapMode = WrapMode.Once;
		int attackPar = 1;
		while (MGSchash.loopFlg)
		{
			// Integer Range(1, 4) yields 1 to 3, used here as the pause in seconds and below as
			// the attack choice.
			attackPar = UnityEngine.Random.Range(1, 4);
			yield return new WaitForSeconds(attackPar);
			attackFlg = true;
			attackPar = UnityEngine.Random.Range(1, 4);
			if (attackPar == 1)
			{
				this.animation.CrossFade("nageR");
			}
			else if (attackPar == 2)
			{
				this.animation.CrossFade("nageL");
			}
			else if (attackPar == 3)
			{
				this.animation.CrossFade("tyuudan");
			}
			this.animation.CrossFadeQueued("wark2");
			yield return new WaitForSeconds(0.2f);
			// objOut checks which clip is playing, so it must run while the attack clip is still
			// active.
			objOut();
			yield return new WaitForSeconds(0.5f);
			// Walking resumes about 0.7 s after the attack starts.
			attackFlg = false;
		}
	}

	public virtual void Update()
	{
		move();
	}

	public virtual void OnTriggerEnter(Collider c)
	{
		if (c.name == "HajiL")
		{
			vectorPos = hajiR;
		}
		else if (c.name == "HajiR")
		{
			vectorPos = hajiL;
		}
	}

	public virtual void move()
	{
		if (!attackFlg)
		{
			myTrans.rotation = Quaternion.Slerp(myTrans.rotation, Quaternion.LookRotation(vectorPos.position - myTrans.position), 0.2f);
			Quaternion rotation = myTrans.rotation;
			// Zeroing the x and z components keeps the turn mostly about the vertical axis before
			// walking forward at 20 units per second.
			rotation.x = 0;
			myTrans.rotation = rotation;
			rotation = myTrans.rotation;
			rotation.z = 0;
			myTrans.rotation = rotation;
			myTrans.Translate(new Vector3(0, 0, 20 * Time.deltaTime));
		}
		else
		{
			myTrans.rotation = Quaternion.Slerp(myTrans.rotation, Quaternion.LookRotation(playerTrans.position - myTrans.position), 0.2f);
		}
	}

	public virtual void objOut()
	{
		if (this.animation.IsPlaying("nageR"))
		{
			UnityEngine.Object.Instantiate(Resources.Load(objName(), typeof(GameObject)), handRpos.transform.position, Quaternion.identity);
		}
		else if (this.animation.IsPlaying("nageL"))
		{
			UnityEngine.Object.Instantiate(Resources.Load(objName(), typeof(GameObject)), handLpos.transform.position, Quaternion.identity);
		}
		// tyuudan spawns from both hands, and each hand gets its own random choice.
		if (this.animation.IsPlaying("tyuudan"))
		{
			UnityEngine.Object.Instantiate(Resources.Load(objName(), typeof(GameObject)), handRpos.transform.position, Quaternion.identity);
			UnityEngine.Object.Instantiate(Resources.Load(objName(), typeof(GameObject)), handLpos.transform.position, Quaternion.identity);
		}
	}

	public virtual string objName()
	{
		// Range(1, 3) yields 1 or 2, picking horse or rock with equal odds.
		int rnd = UnityEngine.Random.Range(1, 3);
		string path;
		if (rnd == 1)
		{
			path = "minigame/horse/LineObj";
		}
		else
		{
			path = "minigame/rock/LineObj";
		}
		return path;
	}
}

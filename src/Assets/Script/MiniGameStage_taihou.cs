/*
 * Runs a cannon mini-game. Awake reads saved settings to set the timer and life and to pick a
 * random lighting and fog look. Start's coroutine then loops while loopFlg holds: it aims at the
 * point a screen ray hits and fires pooled projectiles tagged AttackEria in turn. Update counts
 * the timer down and shows life and time, and checkGameEnd clears loopFlg once either reaches
 * zero. After the loop, the coroutine swaps in win or lose music, fades in the Black overlay and
 * calls sceneChange, which saves progress to PlayerPrefs before loading the selection scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MiniGameStage_taihou : MonoBehaviour
{
	/// <summary>
	/// Toggled by the Start loop: it is true only on a pass where a touch exists and the previous
	/// pass left it false, so a held touch alternates true and false.
	/// </summary>
	public bool oneTopFlg;

	public Ray ray;

	public RaycastHit hit;

	public Vector3 touchPos;

	public Transform hassyaguti;

	public bool loopFlg = true;

	public int life = 20;

	private GameObject curten;

	private TextMesh tmLife;

	public int point;

	private GameObject bgm;

	/// <summary>
	/// Remaining time, which gameLvCon may overwrite. Update lowers it by 30 per second, so 5000
	/// lasts about 167 seconds.
	/// </summary>
	public float goal = 1000;

	private Transform taihouObj;

	private Transform taihouRotObj;

	private Transform objL;

	private Camera myCamera;

	public AudioSource se_taihou;

	public virtual void Awake()
	{
		// playSe plays clips through this added AudioSource.
		this.gameObject.AddComponent(typeof(AudioSource));
		taihouObj = GameObject.Find("taihou").transform;
		taihouRotObj = GameObject.Find("taihou_rot").transform;
		objL = GameObject.Find("hyoujunL").transform;
		myCamera = GameObject.Find("Camera").camera;
		bgm = GameObject.Find("BGM");
		int currentStage = PlayerPrefs.GetInt("currentStage", 1);
		gameLvCon();
		// Runs after gameLvCon so the bonus adds to the level-based time; for example, level 2
		// gives 5000 + 1000 = 6000.
		if (currentStage == 90)
		{
			goal += 1000;
		}
		timeChangeScene(currentStage);
		statusFix();
	}

	public virtual IEnumerator Start()
	{
		touchPos = new Vector3(9999, 9999, 9999);
		tmLife = (TextMesh)GameObject.Find("GUI_Life").GetComponent("TextMesh");
		curten = GameObject.Find("Black");
		curten.active = false;
		if (PlayerPrefs.GetInt("bgmVolume", 1) == 0)
		{
			bgm.audio.volume = 0;
		}
		yield return new WaitForSeconds(0.1f);
		// Gathered once. The firing loop cycles through indices 0 to 5, so at least six tagged
		// objects with rigidbodies must exist.
		GameObject[] houdanGroup = GameObject.FindGameObjectsWithTag("AttackEria");
		int nowNo = 0;
		bool hitFlg = false;
		while (loopFlg)
		{
			if (Input.touchCount >= 1 && !oneTopFlg)
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				oneTopFlg = true;
			}
			else
			{
				oneTopFlg = false;
				touchPos = new Vector3(9999, 9999, 9999);
				ray = Camera.main.ScreenPointToRay(touchPos);
			}
			// Raycasts from the pointer on every pass and moves objL to the hit point; firing
			// needs both a hit and a fresh touch.
			hitFlg = hyoujunL(Input.mousePosition);
			if (hitFlg && oneTopFlg)
			{
				taihouObj.LookAt(objL);
				yield return new WaitForSeconds(0.02f);
				// Zeroing the velocity before repositioning makes the reused projectile launch
				// only with the new force.
				houdanGroup[nowNo].rigidbody.velocity = Vector3.zero;
				houdanGroup[nowNo].transform.position = hassyaguti.position;
				houdanGroup[nowNo].transform.LookAt(objL);
				// The force acts along the projectile's own forward axis, which LookAt has just
				// pointed at objL.
				houdanGroup[nowNo].rigidbody.AddRelativeForce(new Vector3(0, 0, 6000));
				playSe(se_taihou);
				nowNo++;
				// After index 5 the counter wraps to 0, reusing the oldest projectile.
				if (nowNo >= 6)
				{
					nowNo = 0;
				}
				yield return new WaitForSeconds(0.7f);
			}
			checkGameEnd();
			yield return new WaitForSeconds(0.01f);
		}
		tmLife.text = "Life:" + life + " Time:" + (int)goal;
		yield return new WaitForSeconds(1);
		changeBgm();
		yield return new WaitForSeconds(1.5f);
		curten.active = true;
		// Each step adds 0.6 times the last frame's deltaTime while waiting 0.05 s, so the fade
		// length varies with frame rate.
		while (curten.renderer.material.color.a < 1)
		{
			Color color = curten.renderer.material.color;
			color.a += 0.6f * Time.deltaTime;
			curten.renderer.material.color = color;
			yield return new WaitForSeconds(0.05f);
		}
		Resources.UnloadUnusedAssets();
		sceneChange();
	}

	public virtual void Update()
	{
		if (loopFlg)
		{
			// Counts down only while the game loop runs, so the timer freezes once the game ends.
			goal = goal - 30 * Time.deltaTime;
		}
		if (goal < 0)
		{
			goal = 0;
		}
		tmLife.text = "Life:" + life + " Time:" + (int)goal;
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && Input.touchCount == 0)
		{
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("selectLv");
		}
	}

	public virtual void checkGameEnd()
	{
		// The time running out also ends the loop, and sceneChange then treats it as a win, since
		// it checks only life.
		if (life <= 0 || goal <= 0)
		{
			loopFlg = false;
		}
	}

	public virtual void sceneChange()
	{
		// A loss adds none of this round's points and cuts the saved total through pointChange.
		if (life <= 0)
		{
			pointChange();
			PlayerPrefs.Save();
			Application.LoadLevel("selectLv5");
		}
		else
		{
			int currentStage = PlayerPrefs.GetInt("currentStage");
			int clearStage = PlayerPrefs.GetInt("clearStage", 0);
			// Keeps clearStage at the highest stage cleared; a lower currentStage leaves it
			// unchanged.
			if (clearStage <= currentStage)
			{
				PlayerPrefs.SetInt("clearStage", currentStage);
			}
			PlayerPrefs.SetInt("point", point + PlayerPrefs.GetInt("point", 0));
			PlayerPrefs.Save();
			Application.LoadLevel("selectLv5");
		}
	}

	public virtual void statusFix()
	{
		// Life is 100 at lvLife 1 and rises 10 per level; for example, lvLife 4 gives 100 + 3 × 10
		// = 130.
		life = 100 + (PlayerPrefs.GetInt("lvLife", 1) - 1) * 10;
	}

	public virtual void changeBgm()
	{
		UnityEngine.Object.Destroy(bgm);
		if (life <= 0)
		{
			UnityEngine.Object.Instantiate(Resources.Load("BGM_lose", typeof(GameObject)));
		}
		else
		{
			UnityEngine.Object.Instantiate(Resources.Load("BGM_win", typeof(GameObject)));
		}
	}

	public virtual void myInstantiate(string m_str)
	{
		UnityEngine.Object.Instantiate(Resources.Load(m_str, typeof(GameObject)));
	}

	public virtual void pointChange()
	{
		int gameLv = PlayerPrefs.GetInt("gameLV", 2);
		int savedPoint = PlayerPrefs.GetInt("point", 0);
		// Loss penalty by difficulty, using integer division: level 2 keeps two thirds (900 →
		// 600), level 1 keeps three quarters (900 → 675), and any other level keeps half (900 →
		// 450).
		if (gameLv == 2)
		{
			savedPoint -= savedPoint / 3;
			PlayerPrefs.SetInt("point", savedPoint);
		}
		else if (gameLv == 1)
		{
			savedPoint -= savedPoint / 4;
			PlayerPrefs.SetInt("point", savedPoint);
		}
		else
		{
			PlayerPrefs.SetInt("point", savedPoint / 2);
		}
	}

	public virtual void timeChangeScene(int m_stg)
	{
		// Integer Range(1, 11) yields 1 to 10. A 9 or 10 gives a warm light, an 8 gives a dim grey
		// light plus the sky material change, and other values leave the lighting as it is; stage
		// 70 forces 8.
		int rnd = UnityEngine.Random.Range(1, 11);
		if (m_stg == 70)
		{
			rnd = 8;
		}
		if (rnd >= 9)
		{
			Color ambient = RenderSettings.ambientLight;
			ambient.r = 1;
			ambient.g = 0.9f;
			ambient.b = 0.65f;
			RenderSettings.ambientLight = ambient;
		}
		else if (rnd == 8)
		{
			Color ambient = RenderSettings.ambientLight;
			ambient.r = 0.5f;
			ambient.g = 0.5f;
			ambient.b = 0.5f;
			RenderSettings.ambientLight = ambient;
			materialChange("newskydoomd", "sky_ground_ni", true);
		}
		// Range(1, 8) yields 1 to 7, so fog turns on in one case out of seven.
		rnd = UnityEngine.Random.Range(1, 8);
		fogOut(rnd);
	}

	public virtual void fogOut(int m_rnd)
	{
		if (m_rnd == 1)
		{
			RenderSettings.fogStartDistance = UnityEngine.Random.Range(30, 61);
			RenderSettings.fogEndDistance = UnityEngine.Random.Range(100, 701);
			RenderSettings.fog = true;
		}
	}

	public virtual void stageBgm(int m_stg, int m_tmpTime)
	{
		// Values from 1 to 8 keep the current music.
		if (m_tmpTime >= 9)
		{
			stageBgmChange("BGM_twi");
		}
		else if (m_tmpTime == 0)
		{
			stageBgmChange("BGM_night");
		}
	}

	public virtual void stageBgmChange(string m_str)
	{
		// Stores the replacement in bgm, so changeBgm later destroys the new object.
		UnityEngine.Object.Destroy(GameObject.Find("BGM"));
		bgm = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(m_str, typeof(GameObject)));
	}

	public virtual void materialChange(string m_name, string m_mat, bool m_SKM)
	{
		// Instantiating a copy keeps the loaded material asset itself unchanged.
		Material material = (Material)UnityEngine.Object.Instantiate(Resources.Load(m_mat, typeof(Material)));
		if (m_SKM)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)GameObject.Find(m_name).GetComponentInChildren(typeof(SkinnedMeshRenderer));
			skinnedMeshRenderer.material = material;
		}
		else
		{
			GameObject.Find(m_name).renderer.material = material;
		}
	}

	public virtual void gameLvCon()
	{
		int gameLv = PlayerPrefs.GetInt("gameLV", 2);
		// Levels other than 1 to 3 leave goal at its current value.
		if (gameLv == 1)
		{
			goal = 4000;
		}
		else if (gameLv == 2)
		{
			goal = 5000;
		}
		else if (gameLv == 3)
		{
			goal = 6000;
		}
	}

	public virtual bool hyoujunL(Vector2 m_vec2)
	{
		// Casts from myCamera at unlimited range. objL serves as both the marker and the aim
		// target for the cannon and the projectiles.
		ray = myCamera.ScreenPointToRay(m_vec2);
		bool result;
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity))
		{
			objL.position = hit.point;
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public virtual void playSe(AudioSource m_audio)
	{
		// Reuses this object's single AudioSource, so a new shot cuts off the previous sound.
		this.audio.clip = m_audio.clip;
		this.audio.Play();
	}
}

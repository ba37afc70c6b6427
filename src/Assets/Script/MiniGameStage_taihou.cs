using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MiniGameStage_taihou : MonoBehaviour
{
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

	public float goal = 1000;

	private Transform taihouObj;

	private Transform taihouRotObj;

	private Transform objL;

	private Camera myCamera;

	public AudioSource se_taihou;

	public virtual void Awake()
	{
		this.gameObject.AddComponent(typeof(AudioSource));
		taihouObj = GameObject.Find("taihou").transform;
		taihouRotObj = GameObject.Find("taihou_rot").transform;
		objL = GameObject.Find("hyoujunL").transform;
		myCamera = GameObject.Find("Camera").camera;
		bgm = GameObject.Find("BGM");
		int @int = PlayerPrefs.GetInt("currentStage", 1);
		gameLvCon();
		if (@int == 90)
		{
			goal += 1000;
		}
		timeChangeScene(@int);
		statusFix();
	}

	public virtual IEnumerator Start()
	{
		touchPos = new Vector3((float)9999, (float)9999, (float)9999);
		tmLife = (TextMesh)GameObject.Find("GUI_Life").GetComponent("TextMesh");
		curten = GameObject.Find("Black");
		curten.active = false;
		if (PlayerPrefs.GetInt("bgmVolume", 1) == 0)
		{
			bgm.audio.volume = (float)0;
		}
		yield return new WaitForSeconds(0.1f);
		GameObject[] houdanGroup = null;
		int nowNo = 0;
		houdanGroup = GameObject.FindGameObjectsWithTag("AttackEria");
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
				touchPos = new Vector3((float)9999, (float)9999, (float)9999);
				ray = Camera.main.ScreenPointToRay(touchPos);
			}
			hitFlg = hyoujunL(Input.mousePosition);
			if (hitFlg && oneTopFlg)
			{
				taihouObj.LookAt(objL);
				yield return new WaitForSeconds(0.02f);
				houdanGroup[nowNo].rigidbody.velocity = Vector3.zero;
				houdanGroup[nowNo].transform.position = hassyaguti.position;
				houdanGroup[nowNo].transform.LookAt(objL);
				houdanGroup[nowNo].rigidbody.AddRelativeForce(new Vector3((float)0, (float)0, (float)6000));
				playSe(se_taihou);
				nowNo++;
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
		yield return new WaitForSeconds((float)1);
		if (life <= 0)
		{
			changeBgm();
		}
		else
		{
			changeBgm();
		}
		yield return new WaitForSeconds(1.5f);
		curten.active = true;
		while (curten.renderer.material.color.a < (float)1)
		{
			float variable10 = curten.renderer.material.color.a + 0.6f * Time.deltaTime;
			Color variable11 = curten.renderer.material.color;
			variable11.a = variable10;
			curten.renderer.material.color = variable11;
			yield return new WaitForSeconds(0.05f);
		}
		Resources.UnloadUnusedAssets();
		sceneChange();
	}

	public virtual void Update()
	{
		if (loopFlg)
		{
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
		if (life <= 0 || goal <= 0)
		{
			loopFlg = false;
		}
	}

	public virtual void sceneChange()
	{
		if (life <= 0)
		{
			pointChange();
			PlayerPrefs.Save();
			Application.LoadLevel("selectLv5");
		}
		else
		{
			int num = 0;
			int @int = PlayerPrefs.GetInt("currentStage");
			num = PlayerPrefs.GetInt("clearStage", 0);
			if (num <= @int)
			{
				PlayerPrefs.SetInt("clearStage", @int);
			}
			PlayerPrefs.SetInt("point", point + PlayerPrefs.GetInt("point", 0));
			PlayerPrefs.Save();
			Application.LoadLevel("selectLv5");
		}
	}

	public virtual void statusFix()
	{
		life = 100 + (PlayerPrefs.GetInt("lvLife", 1) - 1) * 10;
	}

	public virtual void changeBgm()
	{
		UnityEngine.Object.Destroy(bgm);
		if (life <= 0)
		{
			UnityEngine.Object.Instantiate((GameObject)Resources.Load("BGM_lose", typeof(GameObject)));
		}
		else
		{
			UnityEngine.Object.Instantiate((GameObject)Resources.Load("BGM_win", typeof(GameObject)));
		}
	}

	public virtual void myInstantiate(string m_str)
	{
		UnityEngine.Object.Instantiate((GameObject)Resources.Load(m_str, typeof(GameObject)));
	}

	public virtual void pointChange()
	{
		int @int = PlayerPrefs.GetInt("gameLV", 2);
		int num = PlayerPrefs.GetInt("point", 0);
		if (@int == 2)
		{
			num -= num / 3;
			PlayerPrefs.SetInt("point", num);
		}
		else if (@int == 1)
		{
			num -= num / 4;
			PlayerPrefs.SetInt("point", num);
		}
		else
		{
			PlayerPrefs.SetInt("point", num / 2);
		}
	}

	public virtual void timeChangeScene(int m_stg)
	{
		int num = UnityEngine.Random.Range(1, 11);
		if (m_stg == 70)
		{
			num = 8;
		}
		if (num >= 9)
		{
			int num2 = 1;
			Color color = RenderSettings.ambientLight;
			color.r = (float)num2;
			RenderSettings.ambientLight = color;
			float num3 = 0.9f;
			Color color2 = RenderSettings.ambientLight;
			color2.g = num3;
			RenderSettings.ambientLight = color2;
			float num4 = 0.65f;
			Color color3 = RenderSettings.ambientLight;
			color3.b = num4;
			RenderSettings.ambientLight = color3;
		}
		else if (num == 8)
		{
			float num5 = 0.5f;
			Color color4 = RenderSettings.ambientLight;
			color4.r = num5;
			RenderSettings.ambientLight = color4;
			float num6 = 0.5f;
			Color color5 = RenderSettings.ambientLight;
			color5.g = num6;
			RenderSettings.ambientLight = color5;
			float num7 = 0.5f;
			Color color6 = RenderSettings.ambientLight;
			color6.b = num7;
			RenderSettings.ambientLight = color6;
			materialChange("newskydoomd", "sky_ground_ni", true);
		}
		num = UnityEngine.Random.Range(1, 8);
		fogOut(num);
	}

	public virtual void fogOut(int m_rnd)
	{
		if (m_rnd == 1)
		{
			int num = UnityEngine.Random.Range(30, 61);
			RenderSettings.fogStartDistance = (float)num;
			num = UnityEngine.Random.Range(100, 701);
			RenderSettings.fogEndDistance = (float)num;
			RenderSettings.fog = true;
		}
	}

	public virtual void stageBgm(int m_stg, int m_tmpTime)
	{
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
		UnityEngine.Object.Destroy(GameObject.Find("BGM"));
		bgm = (GameObject)UnityEngine.Object.Instantiate((GameObject)Resources.Load(m_str, typeof(GameObject)));
	}

	public virtual void materialChange(string m_name, string m_mat, bool m_SKM)
	{
		SkinnedMeshRenderer skinnedMeshRenderer = null;
		GameObject gameObject = null;
		Material material = null;
		material = (Material)UnityEngine.Object.Instantiate((Material)Resources.Load(m_mat, typeof(Material)));
		if (m_SKM)
		{
			skinnedMeshRenderer = (SkinnedMeshRenderer)GameObject.Find(m_name).GetComponentInChildren(typeof(SkinnedMeshRenderer));
			skinnedMeshRenderer.material = material;
		}
		else
		{
			gameObject = GameObject.Find(m_name);
			gameObject.renderer.material = material;
		}
	}

	public virtual void gameLvCon()
	{
		int @int = PlayerPrefs.GetInt("gameLV", 2);
		if (@int == 1)
		{
			goal = 4000;
		}
		else if (@int == 2)
		{
			goal = 5000;
		}
		else if (@int == 3)
		{
			goal = 6000;
		}
	}

	public virtual bool hyoujunL(Vector2 m_vec2)
	{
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
		this.audio.clip = m_audio.clip;
		this.audio.Play();
	}
}

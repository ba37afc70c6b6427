/*
 * Drives the title screen and the stage-select screens: it polls for taps, casts a ray from the
 * tap into layer 8, and loads the scene tied to the name of the object hit. Behaviour splits on
 * whether the loaded scene is "title". On the title it handles the menu buttons, the one-time
 * readme panel and the Android ad plugin. Elsewhere it hides stages and level buttons beyond saved
 * progress, hides locked key words, and maps stage numbers to scenes. Sound effects play through
 * an AudioSource that Start adds to this object, so playSe only works after Start has run.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class SelectStage : MonoBehaviour
{
	/// <summary>
	/// Filled by invisibleStage with every object tagged "Bile"; each one's name must parse as a
	/// stage number.
	/// </summary>
	private GameObject[] stage;
	private GameObject readmeObj;

	/// <summary>
	/// True from the poll that accepts a touch until the touch count falls back to zero, so a held
	/// finger triggers one selection rather than one per poll.
	/// </summary>
	private bool oneTopFlg;
	private Ray ray;
	private RaycastHit hit;
	/// <summary>
	/// Set far off screen in Start; rays cast from it while no new touch is accepted are meant to
	/// hit nothing on layer 8.
	/// </summary>
	private Vector3 touchPos;

	public AudioSource se_select;
	public AudioSource se_menuTouch;
	public AndroidJavaClass plugin;
	public AndroidJavaClass unityPlayer;
	public AndroidJavaObject activity;
	
    public virtual void  Awake()
	{
		// Readme starts hidden and is shown only by the first tap on Online; the ad plugin is
		// activated each time the title scene loads.
		if (Application.loadedLevelName == "title"){
			readmeObj = GameObject.Find("Readme");
			readmeObj.SetActiveRecursively(false);
			init_gameFeat();
		}
    }
    public virtual IEnumerator  Start()
	{
		// playSe plays through this added component, copying in clips from se_select or
		// se_menuTouch.
		gameObject.AddComponent(typeof(AudioSource));
		PhotonNetwork.Disconnect();
		if (Application.loadedLevelName != "title")
		{
			invisibleStage();
		}
		touchPos = new Vector3(-999, -999, 999);
		// Holds the title's "Bile" objects and stays null off the title; only the title's Start
		// handler passes it to outChain.
		GameObject[] title = null;
		if (Application.loadedLevelName != "title")
		{
			// Short delay before invisibleWord, then one more second before any input is accepted.
			yield return new WaitForSeconds(0.1f);
			invisibleWord();
			yield return new WaitForSeconds(1);
		}
		else
		{
			title = GameObject.FindGameObjectsWithTag("Bile");
		}
		// Polls every 0.05 seconds instead of every frame; after a LoadLevel call the loop keeps
		// running until the scene is replaced.
		while (true)
		{
			if (Input.touchCount == 0)
			{
				oneTopFlg = false;
			}
			// Only the first poll of a new touch uses the pointer position; later polls fall back
			// to touchPos.
			if (Input.touchCount >= 1 && oneTopFlg == false)
			{
				ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				oneTopFlg = true;
			}
			else
			{
				ray = Camera.main.ScreenPointToRay(touchPos);
			}
			// Hits only layer 8, out to 100 units.
			int layerMask = 1 << 8;
			if (Physics.Raycast(ray, out hit, 100, layerMask))
			{
				if (Application.loadedLevelName == "title")
				{
					if (hit.transform.gameObject.name == "Start")
					{
						outChain(title);
						playSe(se_select);
						yield return new WaitForSeconds(1);
						Application.LoadLevel("selectLv");
					}
					else if (hit.transform.gameObject.name == "Option")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("option");
					}
					else if (hit.transform.gameObject.name == "Tutorial")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("tutrial");
					}
					else if (hit.transform.gameObject.name == "Online")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						// The "readme" pref turns the first Online tap into showing the readme
						// panel. From then on, Online loads the scene directly, and Readme_OK
						// loads it from the panel.
						if (PlayerPrefs.GetInt("readme", 0) == 1)
							Application.LoadLevel("online_stage");
						else{
							PlayerPrefs.SetInt("readme", 1);
							readmeObj.SetActiveRecursively(true);
						}
					}
					else if (hit.transform.gameObject.name == "Readme_OK")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("online_stage");
					}
					else if (hit.transform.gameObject.name == "Koukoku")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						loadGF();
					}
				}
				else
				{
					if (hit.transform.gameObject.name == "GUI_lv5")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("selectLv5");
					}
					else if (hit.transform.gameObject.name == "GUI_lv4")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("selectLv4");
					}
					else if (hit.transform.gameObject.name == "GUI_lv3")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("selectLv3");
					}
					else if (hit.transform.gameObject.name == "GUI_lv2")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("selectLv2");
					}
					else if (hit.transform.gameObject.name == "GUI_lv1")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("selectLv");
					}
					else if (hit.transform.gameObject.name == "Shop")
					{
						playSe(se_menuTouch);
						yield return new WaitForSeconds(0.5f);
						Application.LoadLevel("edit");
					}
					else
					{
						// Any other hit on layer 8 off the title is treated as a stage, so its
						// name must be an integer; Int32.Parse throws a FormatException otherwise.
						// Example: hitting "63" stores currentStage 63 and, not being 41, 50, 61,
						// 70, 81 or 90, loads charaSelect with the menu sound.
						int cat1 = System.Int32.Parse(hit.transform.gameObject.name);
						PlayerPrefs.SetInt("currentStage", cat1);
						// These paired numbers pick special scenes, played with the select sound
						// rather than the menu sound.
						if ((cat1 == 81) || (cat1 == 90))
						{
							playSe(se_select);
							yield return new WaitForSeconds(0.5f);
							Application.LoadLevel("minigame_taihou");
						}
						else if ((cat1 == 61) || (cat1 == 70))
						{
							playSe(se_select);
							yield return new WaitForSeconds(0.5f);
							Application.LoadLevel("minigame");
						}
						else if ((cat1 == 41) || (cat1 == 50))
						{
							playSe(se_select);
							yield return new WaitForSeconds(0.5f);
							Application.LoadLevel("run");
						}
						else
						{
							playSe(se_menuTouch);
							yield return new WaitForSeconds(0.5f);
							Application.LoadLevel("charaSelect");
						}
					}
				}
			}
			yield return new WaitForSeconds(0.05f);
		}
	}
    public virtual void  Update()
	{
		// Escape acts as the Android back key: it returns to the title from any other scene and
		// does nothing on the title.
		if (Application.platform == RuntimePlatform.Android)
		{
			if (Input.GetKey(KeyCode.Escape))
			{
				if (Application.loadedLevelName != "title")
				{
					Application.LoadLevel("title");
				}
				return;
			}
		}
	}
    public virtual void  invisibleStage()
	{
		// Unlocks one stage past the highest cleared. Example: clearStage 5 gives incNum 6, so
		// stages named 1 to 6 stay visible and 7 and above are hidden.
		int incNum = PlayerPrefs.GetInt("clearStage", 0) + 1;
		stage = GameObject.FindGameObjectsWithTag("Bile");
		foreach (GameObject i in stage)
		{
			if (incNum < System.Int32.Parse(i.gameObject.name))
			{
				i.SetActiveRecursively(false);
			}
		}
		// Each level-group button needs incNum at or past its threshold. For example, clearStage
		// 40 gives 41, which shows GUI_lv3 but hides GUI_lv4 and higher. The null checks skip
		// buttons absent from the scene.
		if (incNum < 102)
		{
			if (GameObject.Find("GUI_lv6") != null)
			{
				GameObject.Find("GUI_lv6").active = false;
			}
		}
		if (incNum < 81)
		{
			if (GameObject.Find("GUI_lv5") != null)
			{
				GameObject.Find("GUI_lv5").active = false;
			}
		}
		if (incNum < 61)
		{
			if (GameObject.Find("GUI_lv4") != null)
			{
				GameObject.Find("GUI_lv4").active = false;
			}
		}
		if (incNum < 41)
		{
			if (GameObject.Find("GUI_lv3") != null)
			{
				GameObject.Find("GUI_lv3").active = false;
			}
		}
		if (incNum < 21)
		{
			if (GameObject.Find("GUI_lv2") != null)
			{
				GameObject.Find("GUI_lv2").active = false;
			}
		}
	}
    public virtual void  outChain(GameObject[] m_obj)
	{
		// Each object is swapped for a "chain_frac" prefab loaded from Resources at the same
		// position and rotation, then hidden.
		foreach (GameObject i in m_obj)
		{

			Instantiate(Resources.Load("chain_frac", typeof(GameObject)), i.transform.position, i.transform.rotation);

			i.SetActiveRecursively(false);
		}
	}
    public virtual void  invisibleWord()
	{
		// A "BileIn" object with one of these names stays visible only when its PlayerPrefs flag
		// is nonzero; an unset flag reads 0 and hides it. Objects with other names are left alone.
		GameObject[] word = GameObject.FindGameObjectsWithTag("BileIn");
		foreach (GameObject i in word)
		{
			string getName = i.gameObject.name;
			if (getName == "Key_katiku")
			{
				if (PlayerPrefs.GetInt("keyKatikuno", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_an")
			{
				if (PlayerPrefs.GetInt("keyAn", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_nei")
			{
				if (PlayerPrefs.GetInt("keyNei", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_kyogino")
			{
				if (PlayerPrefs.GetInt("keyKyogino", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_han")
			{
				if (PlayerPrefs.GetInt("keyHan", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_ei")
			{
				if (PlayerPrefs.GetInt("keyEi", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_siseru")
			{
				if (PlayerPrefs.GetInt("keySiseru", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_garouno")
			{
				if (PlayerPrefs.GetInt("keyGarouno", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
			else if (getName == "Key_jiyuuwo")
			{
				if (PlayerPrefs.GetInt("keyJiyuuwo", 0) == 0)
				{
					i.gameObject.active = false;
				}
			}
		}
	}
    public virtual void  playSe(AudioSource m_audio)
	{
		// Copying the clip onto one shared source means a new effect cuts off any effect still
		// playing.
		audio.clip = m_audio.clip;
		audio.Play();
	}
    public virtual void  init_gameFeat()
	{
		//[UnityPlayerActivity.javaからactivityを参照する]
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The plugin's static activation call needs the running Android activity, fetched from the
		// Unity player class.
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		plugin.CallStatic("activateGF", activity, true, true, true);
	}

    public virtual void  loadGF()
	{
		// Builds fresh Java references on each call instead of reusing the fields set in
		// init_gameFeat, then calls the controller's show method with the current activity.
		AndroidJavaObject
		plugin1 = new AndroidJavaObject("jp.basicinc.gamefeat.android.sdk.controller.GameFeatAppController");
		AndroidJavaClass
		unityPlayer1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject
		activity1 = unityPlayer1.GetStatic<AndroidJavaObject>("currentActivity");
		plugin1.Call("show", activity1);
	}
}

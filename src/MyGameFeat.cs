/*
 * Sets up an Android ad plugin through Unity's Java bridge. Awake fetches the current activity and
 * activates the plugin, and Start then initialises, places and loads icon ads, using a three-icon
 * layout in the option scene and a two-icon layout elsewhere. OnLevelWasLoaded removes the icons
 * when another level loads and skips the call if plugin or activity is null.
 */
using System;
using UnityEngine;

[Serializable]
public class MyGameFeat : MonoBehaviour
{
	public AndroidJavaClass plugin;

	public AndroidJavaClass unityPlayer;

	public AndroidJavaObject activity;

	public virtual void Awake()
	{
		init_gameFeat();
	}

	public virtual void Start()
	{
		if (Application.loadedLevelName == "option")
		{
			plugin.CallStatic("initIconAd", activity);
			plugin.CallStatic("setIconAd", activity, 150, 150, 0, 500);
			plugin.CallStatic("setIconAd", activity, 150, 150, 120, 500);
			plugin.CallStatic("setIconAd", activity, 150, 150, 240, 500);
			plugin.CallStatic("loadIconAd", activity);
		}
		else
		{
			plugin.CallStatic("initIconAd", activity);
			plugin.CallStatic("setIconAd", activity, 150, 150, 0, 0);
			plugin.CallStatic("setIconAd", activity, 150, 150, 500, 0);
			plugin.CallStatic("loadIconAd", activity);
		}
	}

	public virtual void Update()
	{
	}

	public virtual void init_gameFeat()
	{
		unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		// Must run in Awake, before Start, because Start uses plugin and activity.
		plugin.CallStatic("activateGF", activity, true, true, true);
	}

	public virtual void OnLevelWasLoaded()
	{
		if (plugin != null && activity != null)
		{
			plugin.CallStatic("removeIconAd", activity);
		}
	}
}

/*
 * Drives the title scene through a simulated host by building it, stepping the player loop and
 * touching objects. Each test then checks scene objects, the network flag, console output and the
 * level that loads. Console output goes to a StringWriter before the scene is built, so calls
 * logged while it starts can be asserted on.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleMenuTests
{
    [Fact]
    public void StartBreaksTheChainsAndLoadsStageSelect()
    {
        var log = new StringWriter();
        // The redirect must come before Build and the first frame, or the line asserted below
        // would be missed.
        System.Console.SetOut(log);
        TitleScene.Build();
        // This is set between Build and the first frame, so the False assertion shows that the
        // first frame clears it.
        PhotonNetwork.connected = true;
        GameObject start = GameObject.Find("Start");
        PlayerLoop.Frame();
        Assert.Null(GameObject.Find("Readme"));
        Assert.False(PhotonNetwork.connected);
        Assert.Contains("GameFeatUnityPlugin.activateGF", log.ToString());

        Host.Touch(start);
        PlayerLoop.Run(0.5f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bile"));
        Assert.NotNull(GameObject.Find("chain_frac(Clone)"));
        Assert.True(Camera.main.audio.isPlaying);
        // Half a second after the touch the level is still title, and selectLv only arrives in the
        // following run.
        Assert.Equal("title", Application.loadedLevelName);
        Assert.Equal("selectLv", Host.RunUntilLevel(1));
    }

    [Fact]
    public void OnlineShowsTheReadmeFirstThenGoesOnline()
    {
        TitleScene.Build();
        PlayerLoop.Frame();
        Host.Touch(GameObject.Find("Online"));
        // The first Online touch stays on the title, stores readme as 1 and shows the Readme_OK
        // object.
        Assert.Equal("title", Host.RunUntilLevel(1));
        Assert.Equal(1, PlayerPrefs.GetInt("readme"));
        Assert.NotNull(GameObject.Find("Readme_OK"));

        Host.Release();
        Host.Touch(GameObject.Find("Online"));
        Assert.Equal("online_stage", Host.RunUntilLevel(1));
    }

    [Fact]
    public void KoukokuOpensTheOfferWallAndAMissChangesNothing()
    {
        var log = new StringWriter();
        System.Console.SetOut(log);
        TitleScene.Build();
        PlayerLoop.Frame();
        // Screen point (500, 500) hits no button: the level stays title and all three Bile objects
        // remain.
        Host.Touch(new Vector3(500, 500, 0));
        Assert.Equal("title", Host.RunUntilLevel(1));
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("Bile").Length);

        Host.Release();
        Host.Touch(GameObject.Find("Koukoku"));
        PlayerLoop.Run(1);
        Assert.Contains("GameFeatAppController.show", log.ToString());
    }
}

/*
 * Checks the character select scene: the pick saved to charaSelect and the level it loads, the
 * characters summoned on page two, and which characters the saved progress unlocks.
 * CharaSelectScene.Locked reads a character's lock state, and Host.RunUntilLevel gives the current
 * level name when no other level loads.
 */
using UnityEngine;
using Xunit;

public class CharaSelectTests
{
    [Fact]
    public void AnUnlockedPickIsSavedAndStartsTheStageALockedOneCannotBePicked()
    {
        CharaSelectScene.Build();
        PlayerPrefs.SetInt("currentStage", 41);
        PlayerLoop.Run(0.4f);
        // At stage 41 rivai is locked, so touching it loads nothing for 3 s and charaSelect stays
        // 0.
        Assert.True(CharaSelectScene.Locked("rivai"));

        Host.Touch(GameObject.Find("rivai"));
        Assert.Equal("charaSelect", Host.RunUntilLevel(3));
        Assert.Equal(0, PlayerPrefs.GetInt("charaSelect"));

        Host.Release();
        GameObject mikasa = GameObject.Find("mikasa");
        Host.Touch(mikasa);
        PlayerLoop.Run(0.1f);
        // mikasa saves 2, plays pose and loads level 1 within 2.1 s.
        Assert.Equal(2, PlayerPrefs.GetInt("charaSelect"));
        Assert.True(mikasa.animation.IsPlaying("pose"));
        Assert.Equal("1", Host.RunUntilLevel(2.1f));
    }

    [Fact]
    public void AnSdCharacterOnPageTwoIsSummonedAndLeadsToTheOuterStage()
    {
        CharaSelectScene.Build();
        PlayerPrefs.SetInt("currentStage", 42);
        PlayerPrefs.SetInt("lvChara", 6);
        PlayerLoop.Run(0.4f);
        Host.Touch(GameObject.Find("ToGroup2"));
        PlayerLoop.Run(0.1f);
        Assert.Null(GameObject.Find("eren"));
        Host.Release();

        Host.Touch(GameObject.Find("sd_eren"));
        PlayerLoop.Run(0.1f);
        // sd_eren on page two saves 16, is replaced by Sd_eren2 with change smoke and leads to
        // outStage.
        Assert.Equal(16, PlayerPrefs.GetInt("charaSelect"));
        Assert.Null(GameObject.Find("sd_eren"));
        Assert.NotNull(GameObject.Find("ChangeSmoke(Clone)"));
        Assert.NotNull(GameObject.Find("Sd_eren2"));
        Assert.Equal("outStage", Host.RunUntilLevel(2.1f));
    }

    [Fact]
    public void UnlockRules()
    {
        CharaSelectScene.Build();
        // These saved keys and counts give the lock states below; for example, kurisuta stays
        // locked with kurisutaToubatu at 19.
        foreach (string key in new[] { "keyKatikuno", "keyAn", "keyNei", "keyKyogino", "keyHan" }) PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.SetInt("almin20", 1);
        PlayerPrefs.SetInt("lvChara", 3);
        PlayerPrefs.SetInt("kurisutaToubatu", 19);
        PlayerPrefs.SetInt("erenToubatu", 48);
        PlayerPrefs.SetInt("killKikou", 20);
        PlayerLoop.Frame();

        Assert.False(CharaSelectScene.Locked("veltlt"));
        Assert.True(CharaSelectScene.Locked("liner"));
        Assert.True(CharaSelectScene.Locked("ani"));
        Assert.True(CharaSelectScene.Locked("rivai"));
        Assert.True(CharaSelectScene.Locked("kurisuta"));
        Assert.False(CharaSelectScene.Locked("yumiru"));
        Assert.False(CharaSelectScene.Locked("hanji"));
        Assert.False(CharaSelectScene.Locked("eren"));
        Host.Touch(GameObject.Find("ToGroup2"));
        PlayerLoop.Run(0.5f);
        Assert.False(CharaSelectScene.Locked("almin_lv2"));
        Assert.False(CharaSelectScene.Locked("eren_lv2"));
        Assert.True(CharaSelectScene.Locked("mikasa_lv2"));
        Assert.True(CharaSelectScene.Locked("rivai_lv2"));
        Assert.True(CharaSelectScene.Locked("sd_almin"));

        // Escape leaves for selectLv within 0.1 s.
        Input.heldKeys.Add(KeyCode.Escape);
        Assert.Equal("selectLv", Host.RunUntilLevel(0.1f));
    }
}

/*
 * Drives the upgrade shop through touches and checks PlayerPrefs, the shown texts and the clip on
 * the camera's audio source. The first test is refused an attack upgrade it cannot afford, buys a
 * life upgrade, and leaves through OK. The second checks prices at high levels and the "-" shown
 * at a maximum, then buys a chara upgrade.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void APurchaseRaisesTheLevelAndAPoorPlayerIsRefused()
    {
        Customize shop = ShopScene.Build();
        // The clips are kept so that the played sound can be identified by reference.
        AudioClip up = shop.se_up.clip, ng = shop.se_ng.clip;
        PlayerPrefs.SetInt("point", 120);
        PlayerPrefs.SetInt("lvAtk", 3);
        // The prefs are set after Build but before any frame, and 0.6 s of frames lets the texts
        // show them.
        PlayerLoop.Run(0.6f);
        Assert.Equal("120G", ShopScene.Text("Text_point"));
        Assert.Equal("ATTACK Lv.3", ShopScene.Text("Text_attack"));
        Assert.Equal("150G", ShopScene.Text("Point_attack"));
        AudioSource played = Camera.main.audio;

        Host.Touch(GameObject.Find("Bt_attack"));
        PlayerLoop.Run(0.2f);
        Assert.Equal(3, PlayerPrefs.GetInt("lvAtk"));
        Assert.Equal(120, PlayerPrefs.GetInt("point"));
        // Attack costs 150G against 120 points, so the level and points stay as they were and
        // se_ng plays.
        Assert.Same(ng, played.clip);

        Host.Release();
        Host.Touch(GameObject.Find("Bt_life"));
        // RunUntilLevel returning "edit" means the purchase did not leave the shop.
        Assert.Equal("edit", Host.RunUntilLevel(0.2f));
        Assert.Equal(2, PlayerPrefs.GetInt("lvLife"));
        // The life upgrade costs 120 - 70 = 50 points.
        Assert.Equal(70, PlayerPrefs.GetInt("point"));
        Assert.Same(up, played.clip);

        ShopScene.Build();
        PlayerLoop.Run(0.6f);
        Host.Touch(GameObject.Find("Bt_ok"));
        Assert.Equal("selectLv", Host.RunUntilLevel(0.2f));
    }

    [Fact]
    public void PricesAndMaximaShown()
    {
        ShopScene.Build();
        PlayerPrefs.SetInt("point", 5000);
        PlayerPrefs.SetInt("lvLife", 31);
        PlayerPrefs.SetInt("lvAtk", 29);
        PlayerPrefs.SetInt("lvGas", 19);
        PlayerPrefs.SetInt("lvBlade", 90);
        PlayerPrefs.SetInt("lvChara", 4);
        PlayerLoop.Run(0.6f);
        // Life at 31 and blade at 90 show "-"; a touch on Bt_life then changes neither the level
        // nor the 5000 points.
        Assert.Equal("-", ShopScene.Text("Point_life"));
        Assert.Equal("1000G", ShopScene.Text("Point_attack"));
        Assert.Equal("950G", ShopScene.Text("Point_gas"));
        Assert.Equal("-", ShopScene.Text("Point_blade"));
        Assert.Equal("3000G", ShopScene.Text("Point_chara"));
        Assert.Equal("LIFE Lv.31", ShopScene.Text("Text_life"));

        Host.Touch(GameObject.Find("Bt_life"));
        Assert.Equal("edit", Host.RunUntilLevel(0.3f));
        Assert.Equal(31, PlayerPrefs.GetInt("lvLife"));
        Assert.Equal(5000, PlayerPrefs.GetInt("point"));

        ShopScene.Build();
        PlayerPrefs.SetInt("lvChara", 3);
        PlayerPrefs.SetInt("point", 2500);
        PlayerLoop.Run(0.6f);
        Assert.Equal("2000G", ShopScene.Text("Point_chara"));
        Host.Touch(GameObject.Find("Bt_chara"));
        Assert.Equal("edit", Host.RunUntilLevel(0.2f));
        Assert.Equal(4, PlayerPrefs.GetInt("lvChara"));
        // 2500 - 2000 = 500 points remain after the chara upgrade.
        Assert.Equal(500, PlayerPrefs.GetInt("point"));
    }
}

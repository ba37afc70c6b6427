using System.Linq;
using UnityEngine;
using Xunit;

public class BattleSetupTests
{
    // The player steps into the titan's nape from behind and attacks.
    public static void CutNape(ConTitan2 titan)
    {
        BattleScene.Player.transform.position = titan.transform.position + new Vector3(0, 1, 0);
        PlayerLoop.Run(0.1f);
        BattleScene.Press("GUI_Attack");
        PlayerLoop.Run(0.6f);
    }

    [Fact]
    public void AStageSetUpFromSavedLevelsIsWonByTheLastTitanFalling()
    {
        ConChara2 game = BattleScene.Build();
        TitanPrefab.Register("3", "enemy/lv1/3");
        PlayerPrefs.SetInt("currentStage", 3);
        PlayerPrefs.SetInt("clearStage", 2);
        PlayerPrefs.SetInt("lvLife", 2);
        PlayerPrefs.SetInt("lvGas", 3);
        PlayerPrefs.SetInt("lvBlade", 4);
        PlayerPrefs.SetInt("lvAtk", 5);
        PlayerPrefs.SetInt("gameLV", 3);
        PlayerPrefs.SetInt("point", 100);
        PlayerLoop.Run(0.2f);
        Assert.Equal("Life:110 Gas:120 Blade:130 Enemy:2", BattleScene.Status);
        Assert.Equal(5, game.atlLv);
        Assert.NotNull(GameObject.Find("Stage1st(Clone)"));
        Assert.NotNull(GameObject.Find("Con_normal(Clone)"));
        ConTitan2[] titans = TitanPrefab.InScene;
        Assert.Equal(2, titans.Length);

        game.point = 50;
        foreach (ConTitan2 titan in titans) CutNape(titan);
        Assert.Equal(0, game.titanList);
        Assert.False(game.loopFlg);
        PlayerLoop.Run(2.2f);
        Assert.True(BattleScene.Chara.animation.IsPlaying("keirei"));
        Assert.NotNull(GameObject.Find("BGM_win(Clone)"));
        Assert.Null(GameObject.Find("Rittai"));
        Assert.Equal("selectLv", Host.RunUntilLevel(6));
        Assert.Equal(3, PlayerPrefs.GetInt("clearStage"));
        Assert.Equal(150, PlayerPrefs.GetInt("point"));
    }
}

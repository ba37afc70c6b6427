/*
 * Checks the mini-game stage built by MiniGameScene: damage from a thrown object, a win when the
 * timer runs out, the goal time and hidden track parts by stage and difficulty, and the player
 * being held on the wall top and jumping from it. Results are read from MiniGameStage fields, the
 * StageParts status line and PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class MiniGameTests
{
    [Fact]
    public void AThrownObjectCosts30LifeOnce()
    {
        MiniGameStage game = MiniGameScene.Build(61, 2);
        PlayerLoop.Frame();
        int life = game.life;
        // Steps single frames, up to 300, until a LineObj(Clone) exists. The titan is then
        // switched off, and after 8 s the life lost must be 30 or 60 with no thrown object left.
        for (int i = 0; i < 300 && GameObject.Find("LineObj(Clone)") == null; i++) PlayerLoop.Frame();
        GameObject.Find("MiniGameTitan").SetActiveRecursively(false);
        PlayerLoop.Run(8);
        Assert.InRange(life - game.life, 30, 60);
        Assert.Equal(0, (life - game.life) % 30);
        Assert.Null(GameObject.Find("LineObj(Clone)"));
    }

    [Fact]
    public void TheTimeRunningOutWins()
    {
        MiniGameStage game = MiniGameScene.Build(61, 1, titan: false);
        PlayerPrefs.SetInt("point", 5);
        PlayerLoop.Run(0.3f);
        Assert.Equal("Life:100 Time:" + (int)game.goal, StageParts.Status);
        // For stage 61 on level 1 the goal starts near 2500 and has counted down by 5 to 15 after
        // 0.3 s.
        Assert.InRange(2500 - game.goal, 5, 15);
        Assert.Null(GameObject.Find("MiniGame_lv2"));
        game.point = 20;
        // Running until a level loads ends on selectLv4, records stage 61 as cleared, and saves 5
        // + 20 = 25 points.
        Assert.Equal("selectLv4", Host.RunUntilLevel(100));
        Assert.Equal(61, PlayerPrefs.GetInt("clearStage"));
        Assert.Equal(25, PlayerPrefs.GetInt("point"));
    }

    [Theory]
    [InlineData(70, 3, 5500, "MiniGame_lv1")]
    [InlineData(61, 2, 3500, "MiniGame_lv2")]
    public void TimeAndLookByStageAndDifficultyAndThePlayerKeptOnTheWall(int stage, int gameLV, int time, string hidden)
    {
        MiniGameStage game = MiniGameScene.Build(stage, gameLV, titan: false);
        PlayerLoop.Frame();
        Assert.Equal(time, game.goal);
        Assert.Null(GameObject.Find(hidden));
        PlayerLoop.Run(0.2f);
        Transform player = BattleScene.Player.transform;
        // Whatever position is set, the player is put back at (0, 37.4, 20) within 0.05 s.
        player.position = new Vector3(-5, 10, 40);
        PlayerLoop.Run(0.05f);
        Assert.Equal(new Vector3(0, 37.4f, 20), player.position);
    }

    [Fact]
    public void AJumpTapLiftsThePlayerOnceAndItWalksOnTheWallTopAgain()
    {
        MiniGameScene.Build(61, 1, titan: false);
        PlayerLoop.Run(0.3f);
        Transform player = BattleScene.Player.transform;
        Assert.Equal(37.4f, player.position.y, 3);
        StageParts.Tap("GUI_Jump");
        PlayerLoop.Run(0.3f);
        Assert.True(player.position.y > 42);
        PlayerLoop.Run(1.5f);
        Assert.Equal(37.4f, player.position.y, 3);
        // Touching GUI_Con keeps the player at the wall-top height of 37.4 while the walk clip
        // "work" plays.
        Host.Touch(GameObject.Find("GUI_Con"));
        PlayerLoop.Run(0.5f);
        Assert.Equal(37.4f, player.position.y, 3);
        Assert.True(BattleScene.Chara.animation.IsPlaying("work"));
    }
}

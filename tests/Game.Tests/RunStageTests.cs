/*
 * Checks the running stage built by RunScene: reaching the goal, the goal length and track look by
 * stage and difficulty, damage from obstacles and titans, and the point penalty for losing. Values
 * are read from ConRunStage fields, the status line, the ground material and PlayerPrefs after
 * PlayerLoop steps or Host.RunUntilLevel.
 */
using UnityEngine;
using Xunit;

public class RunStageTests
{
    [Fact]
    public void ARunThatReachesTheGoalIsWon()
    {
        ConRunStage run = RunScene.Build(41, 1);
        PlayerPrefs.SetInt("point", 10);
        PlayerLoop.Run(0.2f);
        // The goal counts down from 2500 by 2 to 4 in 0.2 s. Adding 40 points before the finish
        // saves 10 + 40 = 50, records stage 41 as cleared, leaves kurisutaUse at 0, and moves on
        // to selectLv3.
        Assert.InRange(2500 - run.goal, 2, 4);
        run.point = 40;
        Assert.Equal("selectLv3", Host.RunUntilLevel(100));
        Assert.Equal(41, PlayerPrefs.GetInt("clearStage"));
        Assert.Equal(50, PlayerPrefs.GetInt("point"));
        Assert.Equal(0, PlayerPrefs.GetInt("kurisutaUse"));
    }

    [Theory]
    [InlineData(41, 2, 5000, "RunStage_lv2")]
    [InlineData(50, 1, 2500, "RunStage_lv1")]
    [InlineData(50, 3, 7000, "RunStage_lv1")]
    public void TheGoalAndTrackBySetting(int stage, int gameLV, int goal, string hidden)
    {
        ConRunStage run = RunScene.Build(stage, gameLV);
        PlayerPrefs.SetInt("lvLife", 2);
        PlayerLoop.Frame();
        Assert.Equal(goal, run.goal);
        Assert.Null(GameObject.Find(hidden));
        // Only stage 50 uses the Grass (Hill) ground material, and the ground texture has scrolled
        // to a negative offset by 0.2 s.
        Assert.Equal(stage == 50, GameObject.Find("Ground").renderer.material.name == "Grass (Hill)");
        Assert.NotNull(GameObject.Find("KeyWordOBJ(Clone)"));
        PlayerLoop.Run(0.2f);
        // With lvLife set to 2, the life shown is 110.
        Assert.Equal("Life:110 Goal:" + (int)run.goal + "m", StageParts.Status);
        Assert.True(GameObject.Find("Ground").renderer.material.mainTextureOffset.y < 0);
        Transform player = BattleScene.Player.transform;
        // Placed at (80, 1, 100), the player is pulled to x 45 and z 62 within 0.05 s, with the
        // eren model 1.5 behind it in z.
        player.position = new Vector3(80, 1, 100);
        PlayerLoop.Run(0.05f);
        Assert.Equal(45, player.position.x);
        Assert.Equal(62, player.position.z);
        Assert.Equal(player.position.z - 1.5f, GameObject.Find("eren").transform.position.z, 2);
    }

    [Fact]
    public void AnObstacleCosts10LifeAndTheLossIsPenalised()
    {
        ConRunStage run = RunScene.Build(41, 2);
        RunObject obstacle = RunScene.Obstacle("SlowOBJ_L");
        PlayerPrefs.SetInt("point", 90);
        PlayerLoop.Run(0.1f);
        Assert.InRange(obstacle.transform.position.z, 500, 1500);
        // Moved to z 5, the obstacle hits for 10 life and then keeps moving towards lower z.
        obstacle.transform.position = new Vector3(0, 1, 5);
        PlayerLoop.Run(0.2f);
        Assert.Equal(90, run.life);
        Assert.True(obstacle.transform.position.z < 5);

        // Losing with 90 saved points leaves 60, a penalty of 30, and clears no stage.
        run.life = 0;
        Assert.Equal("selectLv3", Host.RunUntilLevel(10));
        Assert.Equal(60, PlayerPrefs.GetInt("point"));
        Assert.Equal(0, PlayerPrefs.GetInt("clearStage"));
    }

    [Fact]
    public void TheFemaleTitanHitsHarderAndStaysAwayOnEasy()
    {
        ConRunStage run = RunScene.Build(41, 1);
        RunStageTitan woman = RunScene.Titan("woman", new Vector3(0, 0, 200));
        RunStageTitan second = RunScene.Titan("run_lv2", new Vector3(0, 0, 200));
        PlayerLoop.Run(0.1f);
        // On difficulty 1 the woman and run_lv2 titans are removed within 0.1 s.
        Assert.True(woman == null);
        Assert.True(second == null);

        run = RunScene.Build(50, 2);
        PlayerPrefs.SetInt("lvLife", 5);
        woman = RunScene.Titan("woman", new Vector3(20, 0, 40));
        RunStageTitan titan = RunScene.Titan("titan", new Vector3(-20, 0, 40));
        PlayerLoop.Run(0.1f);
        woman.animation.Play("headSliding");
        titan.animation.Play("headSliding");
        // In headSliding, the ordinary titan's hit leaves life at 90, and the female titan's later
        // hit drops it by 70 to 20.
        BattleScene.Player.transform.position = new Vector3(-20, 1, 40);
        PlayerLoop.Run(0.05f);
        Assert.Equal(90, run.life);
        BattleScene.Player.transform.position = new Vector3(20, 1, 40);
        PlayerLoop.Run(0.05f);
        Assert.Equal(20, run.life);
    }
}

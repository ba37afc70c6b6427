/*
 * Checks the cannon mini-game that CannonScene.Build sets up: shots that down titans, the life a
 * titan at the wall costs, the countdown and the loss, and the firing rate. The tests place titans
 * by hand, hold a touch at (480, 320) to fire and clear Input.touches to stop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CannonTests
{
    [Fact]
    public void AShotDownsAnApproachingTitanAndOneAtTheWallCosts10Life()
    {
        MiniGameStage_taihou game = CannonScene.Build(81, 2);
        ConTaihouTitan titan = CannonScene.Titan("titan");
        ConTaihouTitan runner = CannonScene.Titan("runner");
        PlayerLoop.Run(0.2f);
        Assert.InRange(titan.transform.position.z, 490, 700);
        // The target stands 200 ahead, and the runner at z 30 is at the wall.
        titan.transform.position = new Vector3(0, 20, 200);
        runner.transform.position = new Vector3(300, 20, 30);

        Host.Touch(new Vector3(480, 320, 0));
        PlayerLoop.Run(0.1f);
        Input.touches = new Touch[0];
        // The sight lands at x 0 and y 20, the target's position, and the cannon sound is loaded.
        Assert.Equal(0, GameObject.Find("hyoujunL").transform.position.x);
        Assert.Equal(20, GameObject.Find("hyoujunL").transform.position.y);
        Assert.Same(game.se_taihou.clip, game.audio.clip);
        for (int i = 0; i < 150 && !titan.animation.IsPlaying("down"); i++) PlayerLoop.Frame();
        Assert.True(titan.animation.IsPlaying("down"));
        Assert.NotNull(GameObject.Find("myExprotion(Clone)"));
        // The runner at the wall cost 10 of the 100 life and is back between z 490 and 700.
        Assert.Equal(90, game.life);
        Assert.InRange(runner.transform.position.z, 490, 700);
        PlayerLoop.Run(3);
        Assert.InRange(titan.transform.position.z, 300, 700);
    }

    [Fact]
    public void TimeByDifficultyTheBigFaceOffOnEasyAndTheLoss()
    {
        MiniGameStage_taihou game = CannonScene.Build(90, 1);
        ConTaihouTitan bigFace = CannonScene.Titan("titan_big_face1");
        PlayerPrefs.SetInt("point", 100);
        PlayerLoop.Run(0.1f);
        Assert.True(bigFace == null);
        // The goal starts just under 5000 and falls by about 30 per second; the status shows it
        // truncated to an int.
        Assert.InRange(5000 - game.goal, 1, 10);
        float time = game.goal;
        PlayerLoop.Run(1);
        Assert.InRange(time - game.goal, 29.9f, 30.1f);
        Assert.Equal("Life:100 Time:" + (int)game.goal, StageParts.Status);
        game.life = 0;
        Assert.Equal("selectLv5", Host.RunUntilLevel(10));
        // A loss loads selectLv5 and cuts 100 points to 75.
        Assert.Equal(75, PlayerPrefs.GetInt("point"));
    }

    [Fact]
    public void ShellsAreFiredInTurnAtMostEvery07Seconds()
    {
        MiniGameStage_taihou game = CannonScene.Build(81, 2);
        CannonScene.Titan("titan");
        PlayerLoop.Run(0.2f);
        GameObject[] shells = GameObject.FindGameObjectsWithTag("AttackEria");
        Host.Touch(new Vector3(480, 320, 0));
        PlayerLoop.Run(0.5f);
        // One shell is out after 0.5 s and two after 1 s, the first one farther ahead: the shells
        // leave in turn, no faster than once every 0.7 s.
        Assert.Single(shells, s => s.transform.position.z > 10);
        PlayerLoop.Run(0.5f);
        Input.touches = new Touch[0];
        Assert.Equal(2, shells.Count(s => s.transform.position.z > 10));
        Assert.True(shells[0].transform.position.z > shells[1].transform.position.z);
    }
}

/*
 * Builds the tutrial battle with three titans, each carrying a trigger nape. It checks the opening
 * status line, the music and a coin pickup. Cutting each nape lowers game.titanList by one, and a
 * second cut on the same nape counts for nothing. After the last titan the game returns to the
 * title with the earned points added to the stored total.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void ThreeNapesCutEndTheTutorialWithThePointsSaved()
    {
        ConChara2 game = BattleScene.Build("tutrial");
        var napes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The titans stand at x = -60, 0 and 60, all at z 80.
            GameObject titan = Host.Make("tutroal_titan", new Vector3(-60 + 60 * i, BattleScene.GroundTop, 80));
            titan.Add<Animation>();
            // The third argument parents the nape to its titan, so the cut can play "down" on
            // transform.parent.
            napes[i] = Host.Make("nape", new Vector3(-60 + 60 * i, BattleScene.GroundTop + 1, 80), titan);
            napes[i].Add<BoxCollider>().isTrigger = true;
            napes[i].Add<ConTutrialWeek>().se_zangeki2 = Host.Sound(napes[i], "se_zangeki2");
        }
        // The stored total is set first so the final check reads 100 + 15 = 115.
        PlayerPrefs.SetInt("point", 100);
        PlayerLoop.Run(1.1f);
        Assert.Equal("Life:100 Gas:100 Blade:100 Enemy:3", StageParts.Status);
        Assert.NotNull(GameObject.Find("BGM_tutrial(Clone)"));
        BattleScene.Player.transform.position = GameObject.Find("coin").transform.position;
        PlayerLoop.Run(0.1f);
        Assert.Equal(15, game.point);

        CuttingTests.Strike(() => napes[0].transform.position);
        Assert.Equal(2, game.titanList);
        // The cut plays "down" on the titan and its se_zangeki2 clip on the nape.
        Assert.True(napes[0].transform.parent.animation.IsPlaying("down"));
        Assert.Same(napes[0].GetComponent<ConTutrialWeek>().se_zangeki2.clip, napes[0].audio.clip);
        // Striking an already cut nape leaves the count at 2.
        CuttingTests.Strike(() => napes[0].transform.position);
        Assert.Equal(2, game.titanList);

        CuttingTests.Strike(() => napes[1].transform.position);
        CuttingTests.Strike(() => napes[2].transform.position);
        Assert.Equal(0, game.titanList);
        Assert.Equal("title", Host.RunUntilLevel(10));
        Assert.Equal(115, PlayerPrefs.GetInt("point"));
    }
}

/*
 * Checks blade hits on titans in the battle scene: nape cuts and how wide they reach at each
 * difficulty, limb damage and regrowth, kill counters and the boss call, and item boxes. Strike
 * performs one attack and Behind gives a point relative to a titan. The Stage helper builds a
 * battle with titan prefab 3, the given stage, enemy set and difficulty, and attack level 3.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CuttingTests
{
    // An attack; the player steps onto the target as the blade opens.
    public static void Strike(System.Func<Vector3> target)
    {
        GameObject blade = BattleScene.Chara.transform.Find("AttackEriaR").gameObject;
        Host.Touch(GameObject.Find("GUI_Attack"));
        // Waits up to 30 frames for the blade area to open; the target is read only after that,
        // because the titan may have moved in the meantime.
        for (int i = 0; i < 30 && !blade.active; i++) PlayerLoop.Frame();
        Vector3 at = target();
        // Only x and z come from the target, so the player keeps his height.
        BattleScene.Player.transform.position = new Vector3(at.x, BattleScene.Player.transform.position.y, at.z);
        PlayerLoop.Run(0.1f);
        // The Ended frame and the empty touch list finish the attack, and the 0.5 s run lets the
        // hit play out.
        Host.Touch(GameObject.Find("GUI_Attack"), TouchPhase.Ended);
        PlayerLoop.Frame();
        Input.touches = new Touch[0];
        PlayerLoop.Run(0.5f);
    }

    // Behind the titan's nape (in its back area) or in front of it (out of it).
    public static System.Func<Vector3> Behind(ConTitan2 titan, float by = 1)
    {
        // The point lies by times the titan's z scale behind it along its facing: with scale 10
        // and by 1 it is 10 units behind, and a negative by puts it in front.
        return () => titan.transform.position - titan.transform.forward * by * titan.transform.localScale.z;
    }

    static ConChara2 Stage(int stage, int enemySet, int gameLV = 3)
    {
        ConChara2 game = BattleScene.Build();
        // Prefab 3 and attack level 3 are set before the first 0.1 s of frames.
        TitanPrefab.Register("3");
        PlayerPrefs.SetInt("currentStage", stage);
        PlayerPrefs.SetInt("enemySet", enemySet);
        PlayerPrefs.SetInt("gameLV", gameLV);
        PlayerPrefs.SetInt("lvAtk", 3);
        PlayerLoop.Run(0.1f);
        return game;
    }

    [Fact]
    public void AnAttackFromBehindKillsTheTitanAndTheNextOneComes()
    {
        ConChara2 game = Stage(4, 2);
        Assert.Equal(3, game.titanList);
        ConTitan2 titan = TitanPrefab.InScene.First();
        Strike(Behind(titan));
        Assert.True(titan.CTWcash.hitWeekFlg);
        Assert.Same(titan.CTWcash.se_zangeki2.clip, titan.CTWcash.audio.clip);
        Assert.True(titan.CTWcash.se_tDown.isPlaying);
        Assert.NotNull(GameObject.Find("blood2(Clone)"));
        Assert.True(titan.deadFlg);
        Assert.True(titan.animation.IsPlaying("down"));
        Assert.Equal(2, game.titanList);
        // With no charaSelect saved, the kill counts toward erenToubatu, and a replacement keeps
        // two titans alive.
        Assert.Equal(1, PlayerPrefs.GetInt("erenToubatu"));
        Assert.Equal(2, TitanPrefab.InScene.Count(t => !t.deadFlg));
        // Within 4 s the dead titan is removed and loopFlg is on again.
        PlayerLoop.Run(4);
        Assert.True(titan == null);
        Assert.True(game.loopFlg);
    }

    /// <summary>
    /// The columns are difficulty, distance behind the titan (negative is in front), biting and
    /// cut. Difficulty 1 cuts both at the titan's own position and at 2.5 behind, where 2 and 3
    /// miss; a titan looping maepaku cannot be cut.
    /// </summary>
    [Theory]
    [InlineData(3, 1, false, true)]
    [InlineData(3, -1, false, false)]
    [InlineData(3, 1, true, false)]
    [InlineData(1, 0, false, true)]
    [InlineData(2, 0, false, false)]
    [InlineData(1, 2.5f, false, true)]
    [InlineData(3, 2.5f, false, false)]
    public void TheNapeIsCutFromBehindOnlyNotWhileBitingAndIsWidestOnEasy(int gameLV, float behind, bool biting, bool cut)
    {
        ConChara2 game = Stage(1, 1, gameLV);
        ConTitan2 titan = TitanPrefab.InScene.Single();
        if (biting)
        {
            titan.animation["maepaku"].wrapMode = WrapMode.Loop;
            titan.animation.Play("maepaku");
        }
        Strike(Behind(titan, behind));
        Assert.Equal(cut, titan.CTWcash.hitWeekFlg);
        Assert.Equal(cut ? 0 : 1, game.titanList);
    }

    [Fact]
    public void ALimbLosesLifeBreaksOffAndGrowsBack()
    {
        ConChara2 game = Stage(1, 1);
        ConTitan2 titan = TitanPrefab.InScene.Single();
        Transform foot = titan.transform.Find("FootL2");
        int speed = titan.speed;
        Strike(() => foot.position);
        // One strike at attack level 3 takes the foot from 60 to 27 and the blade to 98 or 99.
        Assert.Equal(60 - 33, titan.footL2);
        Assert.InRange(game.blade, 98, 99);

        int blade = game.blade;
        Strike(() => foot.position);
        Assert.Equal(0, titan.footL2);
        Assert.NotNull(foot.GetComponent<ConPart>());
        // The broken foot takes half the speed, rounded down: a speed of 15 becomes 15 - 7 = 8.
        Assert.Equal(speed - speed / 2, titan.speed);
        PlayerLoop.Run(0.1f);
        Assert.NotNull(GameObject.Find("titan_foot3(Clone)"));
        // The foot piece is spawned and the limb is shrunk to 0.01; the foot is still broken after
        // 9.1 s but fully back, with ConPart removed, after 22.1 s.
        Assert.Equal(0.01f, foot.localScale.x);
        PlayerLoop.Run(9);
        Assert.Equal(0, titan.footL2);

        PlayerLoop.Run(13);
        Assert.Equal(60, titan.footL2);
        Assert.Equal(1, foot.localScale.x);
        Assert.Null(foot.GetComponent<ConPart>());
    }

    [Fact]
    public void ATitanWithBothFeetCutStaysOnTheGroundAndItsNapeCanStillBeCut()
    {
        Stage(1, 1);
        ConTitan2 titan = TitanPrefab.InScene.Single();
        // Two strikes per foot bring both feet to 0; three seconds later the titan lies within 0.5
        // of the ground top, and its nape can still be cut.
        foreach (string foot in new[] { "FootL2", "FootL2", "FootR2", "FootR2" })
            Strike(() => titan.transform.Find(foot).position);
        Assert.Equal(0, titan.footL2 + titan.footR2);
        PlayerLoop.Run(3);
        Assert.InRange(titan.transform.position.y, BattleScene.GroundTop - 0.5f, BattleScene.GroundTop + 0.5f);
        Strike(Behind(titan));
        Assert.True(titan.CTWcash.hitWeekFlg);
    }

    /// <summary>
    /// Prefab 3 killed with charaSelect 8 counts kurisutaToubatu, a kikou9 prefab counts killKikou,
    /// and the kill at stage 20 with enemySet 5 calls titan_super.
    /// </summary>
    [Theory]
    [InlineData("3", 8, 1, 1, "kurisutaToubatu")]
    [InlineData("kikou9", 1, 1, 1, "killKikou")]
    [InlineData("3", 1, 20, 5, "boss")]
    public void DeathCountsKillsAndCallsTheBoss(string name, int charaSelect, int stage, int enemySet, string effect)
    {
        BattleScene.Build();
        TitanPrefab.Register(name);
        Resources.Add("enemy/boss/titan_super", new GameObject("titan_super"));
        PlayerPrefs.SetInt("charaSelect", charaSelect);
        PlayerPrefs.SetInt("currentStage", stage);
        PlayerPrefs.SetInt("enemySet", enemySet);
        PlayerPrefs.SetInt("gameLV", 3);
        PlayerLoop.Run(0.1f);
        Strike(Behind(TitanPrefab.InScene.First()));
        PlayerLoop.Run(5);
        if (effect == "boss") Assert.NotNull(GameObject.Find("titan_super(Clone)"));
        else Assert.Equal(1, PlayerPrefs.GetInt(effect));
    }

    [Fact]
    public void AnItemBoxStruckDropsAnItemAndMovesAway()
    {
        ConChara2 game = Stage(1, 1);
        // The box has a trigger collider at the strike point; one strike sends it above 60 and
        // uses one blade.
        GameObject box = Host.Make("itemBox", new Vector3(30, BattleScene.GroundTop + 1, -30));
        box.Add<BoxCollider>().isTrigger = true;
        PlayerLoop.Frame();
        Strike(() => new Vector3(30, 1, -30));
        Assert.InRange(box.transform.position.y, 60, 3000);
        Assert.Equal(99, game.blade);
    }
}

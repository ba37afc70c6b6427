/*
 * Checks how a battle stage is set up from saved PlayerPrefs and how it ends. BattleSetupTests
 * plays one stage to a win, and BattleRulesTests checks the titan counts and prefabs for each
 * stage, the music, character and control options, the point loss by difficulty and the tap-area
 * option. Each test builds the scene and sets the prefs before any frame runs, so the values are
 * in place when the scene first updates.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleSetupTests
{
    [Fact]
    public void AStageSetUpFromSavedLevelsIsWonByTheLastTitanFalling()
    {
        ConChara2 game = BattleScene.Build();
        // Registers the titan prefab named 3 under the resource path enemy/lv1/3.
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
        // Life 110, Gas 120 and Blade 130 each equal 90 plus ten times the saved level (2, 3, 4);
        // Enemy 2 matches the two titans in the scene.
        Assert.Equal("Life:110 Gas:120 Blade:130 Enemy:2", StageParts.Status);
        Assert.Equal(5, game.atlLv);
        Assert.NotNull(GameObject.Find("Stage1st(Clone)"));
        Assert.NotNull(GameObject.Find("Con_normal(Clone)"));
        ConTitan2[] titans = TitanPrefab.InScene;
        Assert.Equal(2, titans.Length);

        // The points earned in the stage are set to 50 directly, so the saved 100 becomes 150 on
        // the win.
        game.point = 50;
        foreach (ConTitan2 titan in titans) CuttingTests.Strike(CuttingTests.Behind(titan));
        // With both napes cut there is nothing left to defeat and loopFlg is already off; 2.2 s
        // later the keirei animation and win music are running and Rittai is gone.
        Assert.Equal(0, game.titanList);
        Assert.False(game.loopFlg);
        PlayerLoop.Run(2.2f);
        Assert.True(BattleScene.Chara.animation.IsPlaying("keirei"));
        Assert.NotNull(GameObject.Find("BGM_win(Clone)"));
        Assert.Null(GameObject.Find("Rittai"));
        Assert.Equal("selectLv", Host.RunUntilLevel(6));
        // Winning stage 3 with stage 2 cleared raises clearStage to 3.
        Assert.Equal(3, PlayerPrefs.GetInt("clearStage"));
        Assert.Equal(150, PlayerPrefs.GetInt("point"));
    }
}

public class BattleRulesTests
{
    /// <summary>
    /// Registers every enemy path as an Enemy-tagged object named after its last path segment, so
    /// any titan a stage asks for can be spawned and counted; one frame then sets the stage up.
    /// </summary>
    static ConChara2 Stage(int stage, int enemySet)
    {
        ConChara2 game = BattleScene.Build();
        foreach (string path in TitanPrefab.EnemyPaths) Resources.Add(path, new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { tag = "Enemy" });
        PlayerPrefs.SetInt("currentStage", stage);
        PlayerPrefs.SetInt("enemySet", enemySet);
        PlayerLoop.Frame();
        return game;
    }

    /// <summary>
    /// The columns are stage, enemySet, titans to defeat, titans spawned, stage prefab and an
    /// object that must exist. For example, stage 7 with enemySet 2 needs 3 defeats but spawns 2,
    /// and stage 999 needs 20 but spawns 4.
    /// </summary>
    [Theory]
    [InlineData(1, 3, 1, 1, "Stage1st", null)]
    [InlineData(4, 3, 3, 3, "Stage1st", "4(Clone)")]
    [InlineData(7, 2, 3, 2, "Stage1st", "6(Clone)")]
    [InlineData(14, 5, 5, 5, "Stage2nd", "9(Clone)")]
    [InlineData(20, 3, 6, 3, "Stage3rd", "KeyWordOBJ(Clone)")]
    [InlineData(55, 4, 8, 4, "Stage8thB", null)]
    [InlineData(100, 3, 10, 3, "Stage12th", "titan_super(Clone)")]
    [InlineData(999, 3, 20, 4, "Stage0", "titan_biest(Clone)")]
    public void TitansToDefeatAndSpawnedByStage(int stage, int enemySet, int enemy, int spawned, string stagePrefab, string present)
    {
        ConChara2 game = Stage(stage, enemySet);
        Assert.Equal(enemy, game.titanList);
        Assert.Equal(spawned, GameObject.FindGameObjectsWithTag("Enemy").Length);
        Assert.NotNull(GameObject.Find(stagePrefab + "(Clone)"));
        if (present != null) Assert.NotNull(GameObject.Find(present));
        // Stage 55 also gives the ground the Grass (Hill) material.
        if (stage == 55) Assert.Equal("Grass (Hill)", GameObject.Find("Ground").renderer.material.name);
    }

    [Fact]
    public void MutedMusicAndTheChosenCharacter()
    {
        ConChara2 game = BattleScene.Build();
        // bgmVolume 0 mutes the music, charaSelect 6 puts rivai under the player in place of
        // Chara, and conMode 3 loads Con_32 and moves WE_bt 1 unit left.
        PlayerPrefs.SetInt("bgmVolume", 0);
        PlayerPrefs.SetInt("charaSelect", 6);
        PlayerPrefs.SetInt("conMode", 3);
        Vector3 we = GameObject.Find("WE_bt").transform.position;
        PlayerLoop.Run(0.1f);
        Assert.Equal(0, GameObject.FindGameObjectsWithTag("Untagged").Single(g => g.name.StartsWith("BGM")).audio.volume);
        Assert.Equal("rivai(Clone)", BattleScene.Chara.name);
        Assert.Same(BattleScene.Player.transform, BattleScene.Chara.transform.parent);
        Assert.Null(GameObject.Find("Chara"));
        Assert.NotNull(GameObject.Find("Con_32(Clone)"));
        Assert.Equal(we.x - 1, GameObject.Find("WE_bt").transform.position.x);
    }

    /// <summary>
    /// From 120 points, difficulty 1 keeps 90 (a quarter lost), 2 keeps 80 (a third lost) and 3
    /// keeps 60 (half lost); clearStage stays 0.
    /// </summary>
    [Theory]
    [InlineData(1, 90)]
    [InlineData(2, 80)]
    [InlineData(3, 60)]
    public void ALossCutsTheSavedPointsByDifficulty(int gameLV, int left)
    {
        ConChara2 game = BattleScene.Build();
        PlayerPrefs.SetInt("gameLV", gameLV);
        PlayerPrefs.SetInt("point", 120);
        PlayerPrefs.SetInt("currentStage", 45);
        PlayerLoop.Run(0.1f);
        game.life = 0;
        // After life reaches 0, the down animation and the lose music are running by 2.2 s, and
        // then stage 45 leads to selectLv3.
        PlayerLoop.Run(2.2f);
        Assert.True(BattleScene.Chara.animation.IsPlaying("down"));
        Assert.NotNull(GameObject.Find("BGM_lose(Clone)"));
        Assert.Equal("selectLv3", Host.RunUntilLevel(6));
        Assert.Equal(left, PlayerPrefs.GetInt("point"));
        Assert.Equal(0, PlayerPrefs.GetInt("clearStage"));
    }

    [Theory]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void TheTapAreaOptionShowsTheWireBlockedAreas(int tapArea, bool shown)
    {
        BattleScene.Build();
        PlayerPrefs.SetInt("tapArea", tapArea);
        PlayerLoop.Frame();
        foreach (string area in new[] { "WE_bt", "WE_Con", "WE_rot" }) Assert.Equal(shown, GameObject.Find(area).renderer.enabled);
    }
}

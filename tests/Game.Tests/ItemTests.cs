/*
 * Drives pick-ups on a built battle stage by moving the player onto them and stepping the player
 * loop. It then checks the stored stats for life boxes, coins, blade and gas refills, keyword
 * items saved in PlayerPrefs, and the timed removal of effects in the tutorial. Each test builds
 * its own scene through BattleScene.Build.
 */
using UnityEngine;
using Xunit;

public class ItemTests
{
    /// <summary>
    /// Moves the player onto the item and runs one 0.1 s step so the trigger contact is handled
    /// before the caller asserts.
    /// </summary>
    static void StepOn(GameObject item)
    {
        BattleScene.Player.transform.position = item.transform.position;
        PlayerLoop.Run(0.1f);
    }

    [Fact]
    public void ALifeBoxRestoresAFifthCappedAndACoinAddsTheStagesPoints()
    {
        ConChara2 game = BattleScene.Build();
        PlayerPrefs.SetInt("currentStage", 12);
        // currentStage is set before the loop runs; with stage 12 the coin picked up later adds 90
        // points.
        PlayerLoop.Run(1.1f);
        GameObject lifeBox = GameObject.Find("life_box");
        // From 50 the box adds 20 and reaches 70, and the used box is then lifted to y 500.
        game.life = 50;
        StepOn(lifeBox);
        Assert.Equal(70, game.life);
        Assert.Equal(500, lifeBox.transform.position.y);

        // From 95 the box would give 115, so this checks the cap at 100; StepOn follows the box to
        // its moved position.
        game.life = 95;
        StepOn(lifeBox);
        Assert.Equal(100, game.life);

        StepOn(GameObject.Find("coin"));
        Assert.Equal(90, game.point);
    }

    [Fact]
    public void BladeAndGasRefillAndOnlyThePlayerPicksUp()
    {
        ConChara2 game = BattleScene.Build();
        PlayerLoop.Run(1.1f);
        // Blade goes from 10 to 43, and gas from 99 ends at exactly 100.
        game.blade = 10;
        game.guss = 99;
        StepOn(GameObject.Find("blade"));
        StepOn(GameObject.Find("gas_bonbe"));
        Assert.Equal(43, game.blade);
        Assert.Equal(100, game.guss);

        GameObject coin = GameObject.Find("coin");
        // A collider that is not the player is placed on the coin and must not collect it: points
        // stay 0 and the coin is not lifted to y 500.
        Host.Make("rock", coin.transform.position).Add<BoxCollider>();
        PlayerLoop.Run(0.1f);
        Assert.Equal(0, game.point);
        Assert.NotEqual(500, coin.transform.position.y);
    }

    /// <summary>
    /// Builds stage 8 with an "an" keyword item whose child KeyWordOBJ is also registered as a
    /// resource; found is the saved keyAn flag, and with keyAn already 1 no clone is found and null
    /// is returned.
    /// </summary>
    static GameObject KeywordStage(int found)
    {
        ConChara2 game = BattleScene.Build();
        PlayerPrefs.SetInt("keyAn", found);
        GameObject keyword = new GameObject("KeyWordOBJ");
        keyword.Add<ThisDestroy>();
        BattleScene.Item("an", Vector3.zero, keyword);
        Resources.Add("Keyword/an/KeyWordOBJ", keyword);
        PlayerPrefs.SetInt("currentStage", 8);
        PlayerLoop.Run(0.1f);
        return GameObject.Find("KeyWordOBJ(Clone)");
    }

    [Fact]
    public void AKeywordIsSavedAndGoneNextTime()
    {
        GameObject keyword = KeywordStage(0);
        Vector3 placed = keyword.transform.position;
        // The spawned clone is placed between y 60 and 3000, and the next check shows it turning
        // between steps.
        Assert.InRange(placed.y, 60, 3000);
        Quaternion turned = keyword.transform.rotation;
        PlayerLoop.Run(0.1f);
        Assert.NotEqual(turned.y, keyword.transform.rotation.y);

        GameObject word = GameObject.Find("an");
        // Collecting the word saves keyAn as 1 and plays the special-item sound; after one more
        // second the clone is destroyed.
        StepOn(word);
        Assert.Equal(1, PlayerPrefs.GetInt("keyAn"));
        TouchedItem item = word.GetComponent<TouchedItem>();
        Assert.Same(item.se_spItem.clip, item.audio.clip);
        PlayerLoop.Run(1);
        Assert.True(keyword == null);

        Assert.Null(KeywordStage(1));
    }

    [Fact]
    public void EffectsVanishByKindAndTheTutorialSignShowsNearby()
    {
        BattleScene.Build("tutrial");
        GameObject blood = Host.Make("blood2(Clone)", Vector3.zero);
        blood.layer = 1;
        // Effects are told apart by name: spark is gone by 2.1 s, ChangeSmoke(Clone) lasts until
        // between 2.1 and 3.0 s, and blood2(Clone) on layer 1 until between 3.0 and 3.1 s.
        foreach (GameObject effect in new[] { blood, Host.Make("ChangeSmoke(Clone)", Vector3.zero), Host.Make("spark", Vector3.zero) }) effect.Add<ThisDestroy>();
        GameObject titan = Host.Make("tutroal_titan", new Vector3(0, 0, 150));
        titan.Add<ThisDestroy>();
        // The weak-point sign under the titan stays hidden at first and shows within two seconds
        // of the player standing 50 units in front of the titan.
        GameObject sign = Host.Make("Text_weakPoint", new Vector3(0, 10, 150), titan);
        PlayerLoop.Run(0.1f);
        Assert.False(sign.active);
        BattleScene.Player.transform.position = new Vector3(0, BattleScene.GroundTop + 1, 100);
        PlayerLoop.Run(2);
        Assert.True(sign.active);
        Assert.Null(GameObject.Find("spark"));
        Assert.NotNull(GameObject.Find("ChangeSmoke(Clone)"));
        PlayerLoop.Run(0.9f);
        Assert.Null(GameObject.Find("ChangeSmoke(Clone)"));
        Assert.NotNull(GameObject.Find("blood2(Clone)"));
        PlayerLoop.Run(0.1f);
        Assert.Null(GameObject.Find("blood2(Clone)"));
    }
}

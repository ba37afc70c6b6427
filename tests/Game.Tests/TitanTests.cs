/*
 * Runs a battle with one registered titan. It checks how the titan hurts the player and how it is
 * placed, falls, walks and tracks the player. It also checks how a kick knocks it over and how its
 * range widens for a while. FacingATitan builds the battle, registers the prefab and sets stage,
 * difficulty, enemy set and attack level before 0.1 s of frames. FirstBlow then holds the player
 * in front of the titan each frame until life drops, and returns the loss.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitanTests
{
    // A stage with one titan (by default "3"); the player steps into its long attack zone, in front of it.
    static ConChara2 FacingATitan(int stage, int gameLV, string name = "3", int lvAtk = 1)
    {
        ConChara2 game = BattleScene.Build();
        // The prefab is registered after the battle is built but before any frame runs.
        TitanPrefab.Register(name);
        PlayerPrefs.SetInt("currentStage", stage);
        PlayerPrefs.SetInt("gameLV", gameLV);
        PlayerPrefs.SetInt("enemySet", 1);
        PlayerPrefs.SetInt("lvAtk", lvAtk);
        PlayerLoop.Run(0.1f);
        return game;
    }

    // The player keeps in front of the titan, in its long attack zone, until the first blow.
    static int FirstBlow(ConChara2 game)
    {
        // Single throws unless exactly one titan is in the scene.
        Transform titan = TitanPrefab.InScene.Single().transform;
        int life = game.life;
        // Capped at 500 frames; if no blow lands, the loss returned is 0.
        for (int i = 0; i < 500 && game.life == life; i++)
        {
            // The spot is 12 units ahead, scaled by the titan's z scale: at scale 0.6 it is 7.2
            // units in front. Only x and z move, and the player keeps its height.
            Vector3 front = titan.position + titan.forward * 12 * titan.localScale.z;
            BattleScene.Player.transform.position = new Vector3(front.x, BattleScene.Player.transform.position.y, front.z);
            PlayerLoop.Frame();
        }
        return life - game.life;
    }

    [Fact]
    public void ATitanAttackingThePlayerLowersItsLife()
    {
        ConChara2 game = FacingATitan(1, 2);
        ConTitan2 titan = TitanPrefab.InScene.Single();
        // At stage 1, difficulty 2, one body blow takes 60, from 100 down to 40.
        Assert.Equal(60, FirstBlow(game));
        Assert.True(titan.animation.IsPlaying("headSliding"));
        Assert.True(titan.taracePlayerFlg);
        Assert.Equal(40, game.life);
    }

    [Theory]
    [InlineData(1, 1, 50)]
    [InlineData(1, 3, 70)]
    [InlineData(45, 2, 80)]
    [InlineData(65, 1, 90)]
    [InlineData(85, 2, 100)]
    public void BodyBlowDamageByStageAndDifficulty(int stage, int gameLV, int damage)
    {
        ConChara2 game = FacingATitan(stage, gameLV);
        Assert.Equal(damage, FirstBlow(game));
    }

    // The player keeps at the titan's face until it bites, and then in its mouth.
    [Theory]
    [InlineData("3", 60)]
    [InlineData("titan_woman", 80)]
    public void ABiteCostsTheTitansOwnHeadDamage(string name, int damage)
    {
        ConChara2 game = FacingATitan(1, 2, name);
        Transform titan = TitanPrefab.InScene.Single().transform;
        int life = game.life;
        // Up to 1000 frames: the player waits at TitanAEfaceF, then moves to Neck/Head while
        // maepaku or uepaku2 plays.
        for (int i = 0; i < 1000 && game.life == life; i++)
        {
            bool biting = titan.animation.IsPlaying("maepaku") || titan.animation.IsPlaying("uepaku2");
            BattleScene.Player.transform.position = titan.Find(biting ? "Neck/Head" : "TitanAEfaceF").position;
            PlayerLoop.Frame();
        }
        Assert.Equal(damage, life - game.life);
    }

    [Fact]
    public void ATitanThatIsNotAttackingDoesNotHurt()
    {
        ConChara2 game = BattleScene.Build();
        TitanPrefab.Register("3");
        PlayerPrefs.SetInt("currentStage", 1);
        PlayerLoop.Run(0.1f);
        ConTitan2 titan = TitanPrefab.InScene.Single();
        Vector3 foot = titan.transform.Find("FootL").position;
        // The player stands on the foot trigger of a titan that has not begun an attack, and after
        // 0.05 s life is still 100.
        BattleScene.Player.transform.position = foot;
        PlayerLoop.Run(0.05f);
        Assert.Equal(100, game.life);
    }

    [Fact]
    public void APlayerInTitanFormTakesLess()
    {
        ConChara2 game = FacingATitan(1, 2);
        // Two jump taps turn the player into titan form, which is checked before the blow that
        // then costs 6 to 15 instead of 60.
        StageParts.Tap("GUI_Jump");
        StageParts.Tap("GUI_Jump");
        Assert.True(game.titanFlg);
        Assert.InRange(FirstBlow(game), 6, 15);
    }

    // Kicked away by a player titan's kick3, a titan tumbles (the host turns it, as its torque would) and stands
    // upright again, with its rotation frozen, once the knock-back's ten seconds are over.
    [Fact]
    public void AKickedTitanTumblesAndStandsUprightAgain()
    {
        FacingATitan(1, 2, lvAtk: 15);
        ConTitan2 titan = TitanPrefab.InScene.Single();
        StageParts.Tap("GUI_Jump");
        StageParts.Tap("GUI_Jump");
        PlayerLoop.Run(2);
        // The player is put 4 units to the side of and 20 above the titan's upper body before the
        // wire tap.
        BattleScene.Player.transform.position = titan.transform.Find("Armature/Root/Body_upr1").position + new Vector3(4, 20, 0);
        StageParts.Tap("GUI_WireL");
        PlayerLoop.Run(0.5f);
        Assert.True(titan.buttobasiFlg);
        // The tumble is stood in for by turning the titan by hand.
        titan.transform.rotation = Quaternion.Euler(70, 30, 110);
        PlayerLoop.Run(10);
        Assert.False(titan.buttobasiFlg);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, titan.rigidbody.constraints);
        // Unity's Vector3 == compares approximately, so this holds once the titan's up axis is
        // back to world up.
        Assert.True(titan.transform.rotation * new Vector3(0, 1, 0) == new Vector3(0, 1, 0));
    }

    [Theory]
    [InlineData("3", 1, 60, 0.5f, 0.75f, 1, 3)]
    [InlineData("9", 40, 225, 1.5f, 2f, 7, 25)]
    [InlineData("titan_armor", 20, 500, 1, 1, 7, 20)]
    public void ATitanStartsWithALookSizeSpeedAndLimbLifeByStage(string name, int stage, int limbLife, float minSize, float maxSize, int minSpeed, int maxSpeed)
    {
        BattleScene.Build();
        TitanPrefab.Register(name);
        PlayerPrefs.SetInt("currentStage", stage);
        PlayerPrefs.SetInt("enemySet", 1);
        PlayerLoop.Frame();
        ConTitan2 titan = TitanPrefab.InScene.First();
        // Both the left lower foot's life and the maximum part life start at the stage's limb
        // life.
        Assert.Equal(limbLife, titan.footL2);
        Assert.Equal(limbLife, titan.maxPartLife);
        Assert.InRange(titan.transform.localScale.x, minSize, maxSize);
        Assert.InRange(titan.speed, minSpeed, maxSpeed);
        Mesh look = ((SkinnedMeshRenderer)titan.GetComponentInChildren(typeof(SkinnedMeshRenderer))).sharedMesh;
        // Only titan_armor has a null skinned mesh; the other titans show a mesh.
        Assert.Equal(name == "titan_armor", look == null);
        // A titan spawns within x -195 to 195 and z -95 to 295.
        Assert.InRange(titan.transform.position.x, -195, 195);
        Assert.InRange(titan.transform.position.z, -95, 295);
    }

    [Fact]
    public void ATitanPlacedAboveTheGroundComesDownOntoItAndStands()
    {
        BattleScene.Build();
        TitanPrefab.Register("3");
        PlayerPrefs.SetInt("enemySet", 1);
        PlayerLoop.Frame();
        Transform titan = TitanPrefab.InScene.Single().transform;
        // Lifted to y 6, its lowest point over 50 frames must lie within 0.3 above the ground's
        // top, and its height must then hold exactly for 2 s.
        titan.position = new Vector3(titan.position.x, 6, titan.position.z);
        float lowest = 6;
        for (int i = 0; i < 50; i++)
        {
            PlayerLoop.Frame();
            lowest = System.Math.Min(lowest, titan.position.y);
        }
        Assert.InRange(lowest, BattleScene.GroundTop, BattleScene.GroundTop + 0.3f);
        float standing = titan.position.y;
        PlayerLoop.Run(2);
        Assert.Equal(standing, titan.position.y);
    }

    [Fact]
    public void ATitanWalksOnWithinTheFieldAndTurnsItsHeadToThePlayer()
    {
        BattleScene.Build();
        TitanPrefab.Register("3");
        PlayerPrefs.SetInt("currentStage", 1);
        PlayerLoop.Frame();
        ConTitan2 titan = TitanPrefab.InScene.Single();
        titan.transform.position = new Vector3(250, 0, 0);
        PlayerLoop.Run(0.2f);
        // Placed at x 250, it is pulled back to the field's edge at x 195 within 0.2 s.
        Assert.Equal(195, titan.transform.position.x);
        Vector3 before = titan.transform.position;
        PlayerLoop.Run(1);
        // It then covers at least 0.9 × speed in one second.
        Assert.True(Vector3.Distance(before, titan.transform.position) >= titan.speed * 0.9f);

        Transform head = titan.transform.Find("Neck/Head");
        // The player stands 2 units to the titan's side of its face-trace area.
        BattleScene.Player.transform.position = titan.transform.Find("Neck/HeadTaceEria").position + titan.transform.rotation * new Vector3(2, 0, 0);
        PlayerLoop.Run(0.1f);
        Assert.True(head.GetComponent<ConTitanHead>().traceFlg);
        Assert.NotEqual(0, head.localRotation.y);
        // The head's local rotation y is a quaternion component, so the bounds -0.2 to 0.3 limit
        // how far the head turns.
        Assert.InRange(head.localRotation.y, -0.2f, 0.3f);
    }

    [Fact]
    public void ATitanWidensItsRangeForTenSecondsNowAndThen()
    {
        BattleScene.Build();
        TitanPrefab.Register("3");
        PlayerPrefs.SetInt("enemySet", 1);
        PlayerLoop.Frame();
        BoxCollider range = TitanPrefab.InScene.Single().GetComponent<BoxCollider>();
        Assert.Equal(new Vector3(30, 30, 60), range.size);
        // Up to 1600 frames are allowed for the range to jump to 3000; it stays there past 9.9 s
        // and is back to 30×30×60 by 10.1 s.
        for (int i = 0; i < 1600 && range.size.x != 3000; i++) PlayerLoop.Frame();
        Assert.Equal(new Vector3(3000, 3000, 3000), range.size);
        PlayerLoop.Run(9.9f);
        Assert.Equal(3000, range.size.x);
        PlayerLoop.Run(0.2f);
        Assert.Equal(new Vector3(30, 30, 60), range.size);
    }
}

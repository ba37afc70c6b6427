/*
 * Tests the wire gear, a RittaiKidou2 on the "Rittai" object, against a battle whose ConChara2
 * holds the gas in guss. TouchScreen presses, lets one frame see the touch, clears the touches and
 * steps 0.04 s. The next call is therefore a fresh press. BattleWithBuilding sets its prefs after
 * Build but before the loop first runs. It places a box building in the line of fire. Tests then
 * check flags, sounds, parenting and positions of the L/R tips ("Lb"/"Rb") and anchors ("La"/"Ra")
 * across firing, pulling, recall and titan death.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WireGearTests
{
    static readonly Vector3 Aim = new Vector3(440, 330, 0);

    /// <summary>
    /// Looked up on every access rather than cached.
    /// </summary>
    static RittaiKidou2 Gear { get { return GameObject.Find("Rittai").GetComponent<RittaiKidou2>(); } }

    static void TouchScreen(Vector3 at)
    {
        Host.Touch(at);
        PlayerLoop.Frame();
        // Emptying the touches ends the press, so a later TouchScreen is a new touch and not a
        // held one.
        Input.touches = new Touch[0];
        PlayerLoop.Run(0.04f);
    }

    // A building in line with the aim: the "Camera" sees screen (440, 330) at (-40, 8) in front of the player.
    // With titans: "3" on easy, one at a time, two in all.
    static ConChara2 BattleWithBuilding(int wireColor = 0, bool titans = false)
    {
        ConChara2 game = BattleScene.Build();
        PlayerPrefs.SetInt("wireColor", wireColor);
        if (titans)
        {
            TitanPrefab.Register("3");
            PlayerPrefs.SetInt("currentStage", 2);
            PlayerPrefs.SetInt("enemySet", 1);
            PlayerPrefs.SetInt("gameLV", 1);
        }
        // The box spans x -190 to 110, y -5 to 25 and z 25 to 35, so its front face is z = 25, the
        // depth of the sights asserted below.
        Host.Make("Building", new Vector3(-40, 10, 30)).Add<BoxCollider>().size = new Vector3(300, 30, 10);
        PlayerLoop.Run(0.1f);
        return game;
    }

    [Theory]
    [InlineData("L", 0)]
    [InlineData("R", 100)]
    public void AWireStrikesABuildingAndPullsThePlayerToIt(string side, float right)
    {
        ConChara2 game = BattleWithBuilding();
        RittaiKidou2 gear = Gear;
        GameObject tip = GameObject.Find(side + "b");
        // For R the aim moves 100 pixels right, and the expected sight moves from x -40 to 60.
        Vector3 aim = Aim + new Vector3(right, 0, 0);
        TouchScreen(aim);
        Assert.True(side == "L" ? gear.wireLbShot : gear.wireRbShot);
        // A shot costs one gas (100 to 99), and the pull below costs none, since the gas is still
        // 99 afterwards.
        Assert.Equal(99, game.guss);
        Assert.Equal(new Vector3(-40 + right, 8, 25), GameObject.Find("hyoujun" + side).transform.position);
        Assert.Same(gear.se_hassya.clip, gear.audio.clip);
        PlayerLoop.Run(1.5f);
        Assert.True(side == "L" ? gear.wireLbHit : gear.wireRbHit);
        Assert.True(tip.rigidbody.isKinematic);
        Assert.Equal("Building", tip.transform.parent.name);

        GameObject player = BattleScene.Player;
        float before = Vector3.Distance(player.transform.position, tip.transform.position);
        // Touching again once the tip has struck starts the pull.
        TouchScreen(aim);
        Assert.True(side == "L" ? gear.wireLaMove : gear.wireRaMove);
        Assert.False(gear.wireLa.rigidbody.isKinematic);
        Assert.NotNull(GameObject.Find("SmokeRittai"));
        Assert.Same(gear.se_move.clip, gear.audio.clip);
        PlayerLoop.Run(1);
        Assert.Same(gear.wireLa.transform, GameObject.Find("CameraPivot").GetComponent<FollowTransform>().targetTransform);
        Assert.Equal(1, GameObject.Find(side + "a").GetComponent<SpringJoint>().maxDistance);
        // The pull must close more than 5 units of the starting gap within a second.
        Assert.True(Vector3.Distance(player.transform.position, tip.transform.position) < before - 5);
        Assert.Equal(99, game.guss);

        // Recalled, the player comes down onto the ground and the flight ends there.
        StageParts.Tap("GUI_Wire" + side);
        PlayerLoop.Run(10);
        Assert.True(gear.wireLa.rigidbody.isKinematic);
        // The player's height is checked to one decimal place.
        Assert.Equal(BattleScene.GroundTop + 1, player.transform.position.y, 1);
        Assert.Equal("1", Application.loadedLevelName);
    }

    [Fact]
    public void NoGasFiresNothingAndAWireButtonCallsTheTipBackToFireAgainFromRest()
    {
        ConChara2 game = BattleWithBuilding();
        RittaiKidou2 gear = Gear;
        // With no gas nothing fires and the se_gasgire clip plays instead.
        game.guss = 0;
        TouchScreen(Aim);
        Assert.False(gear.wireLbShot);
        Assert.Same(gear.se_gasgire.clip, gear.audio.clip);

        game.guss = 10;
        // After the refill one second passes before the next shot.
        PlayerLoop.Run(1);
        TouchScreen(Aim);
        Rigidbody tip = GameObject.Find("Lb").rigidbody;
        // The speed is read right after the shot, before the tip can slow or strike.
        float speed = tip.velocity.magnitude;
        PlayerLoop.Run(1.5f);
        Assert.True(gear.wireLbHit);
        Vector3 struck = tip.transform.position;
        StageParts.Tap("GUI_WireL");
        PlayerLoop.Run(1);
        Assert.False(gear.wireLbShot);
        Assert.False(gear.wireLbHit);
        Assert.Null(tip.transform.parent);
        // The recalled tip is unparented and back within 2 units of the player.
        Assert.True(Vector3.Distance(tip.transform.position, BattleScene.Player.transform.position) < 2);

        // Fired again from rest: as fast as the first shot, and it strikes where the first one did.
        TouchScreen(Aim);
        // Precision 0 compares the two speeds rounded to whole numbers.
        Assert.Equal(speed, tip.velocity.magnitude, 0);
        PlayerLoop.Run(1.5f);
        Assert.True(gear.wireLbHit);
        Assert.Equal("Building", tip.transform.parent.name);
        Assert.True(Vector3.Distance(tip.transform.position, struck) < 0.5f);
    }

    [Fact]
    public void ATipInATitansBodyIsFreedWhenTheTitanDiesAndFiresAgain()
    {
        BattleWithBuilding(titans: true);
        RittaiKidou2 gear = Gear;
        // The titan's body across the tip's way from the player to a low point of the building.
        ConTitan2 titan = TitanPrefab.InScene.Single();
        // At x -25 and z 3.6 the titan stands between the player and the building.
        titan.transform.position = new Vector3(-25, titan.transform.position.y, 3.6f);
        // The aim is 8 pixels below Aim, toward a low point of the building.
        Vector3 low = Aim - new Vector3(0, 8, 0);
        TouchScreen(low);
        PlayerLoop.Run(0.5f);
        GameObject tip = GameObject.Find("Lb");
        Assert.Equal("Body_upr1", tip.transform.parent.name);

        CuttingTests.Strike(CuttingTests.Behind(titan));
        Assert.True(titan.deadFlg);
        Transform next = TitanPrefab.InScene.Single(t => !t.deadFlg).transform;
        // The second titan is moved to (190, y, 290), well away from the line of fire.
        next.position = new Vector3(190, next.position.y, 290);
        PlayerLoop.Run(5);
        // Unity's overloaded == makes a destroyed object compare equal to null, which Assert.Null
        // would not see.
        Assert.True(titan == null);
        // The titan's death leaves the tip unshot, so it can fire again.
        Assert.False(gear.wireLbShot);
        TouchScreen(low);
        Assert.True(gear.wireLbShot);
        PlayerLoop.Run(1);
        Assert.Equal("Building", tip.transform.parent.name);
    }

    [Fact]
    public void FallingOutOfTheFieldLeavesForTheOuterStage()
    {
        BattleScene.Build();
        PlayerLoop.Run(0.1f);
        BattleScene.Player.transform.position = new Vector3(0, -150, 0);
        Assert.Equal("outStage", Host.RunUntilLevel(0.1f));
        // Falling to y -150 loads outStage and stores 999 as currentStage.
        Assert.Equal(999, PlayerPrefs.GetInt("currentStage"));
    }

    [Fact]
    public void TouchScreenMovesTheSightOfTheTouchedHalfAndWireColourIsOrange()
    {
        ConChara2 game = BattleWithBuilding(wireColor: 1);
        // wireColor 1 gives the wire's skinned mesh the wireOrange material.
        Assert.Equal("wireOrange", GameObject.Find("wireL").GetComponentInChildren(typeof(SkinnedMeshRenderer)) is SkinnedMeshRenderer r ? r.material.name : null);
        // This TouchScreen is the component, driven by mousePosition rather than by the helper's
        // touches.
        GameObject.Find("Camera").Add<TouchScreen>();
        Input.mousePosition = Aim;
        PlayerLoop.Run(0.05f);
        Assert.Equal(new Vector3(-40, 8, 25), GameObject.Find("hyoujunL").transform.position);
        Input.mousePosition = Aim + new Vector3(100, 0, 0);
        PlayerLoop.Run(0.05f);
        // With the mouse on the right half the left sight keeps its place and only the right sight
        // moves.
        Assert.Equal(new Vector3(-40, 8, 25), GameObject.Find("hyoujunL").transform.position);
        Assert.Equal(new Vector3(60, 8, 25), GameObject.Find("hyoujunR").transform.position);
    }

    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 3)]
    public void HoldingJumpWhileFlyingBoostsAndBurnsGasByCharacter(int charaSelect, int burnt)
    {
        ConChara2 game = BattleScene.Build();
        PlayerPrefs.SetInt("charaSelect", charaSelect);
        Host.Make("Building", new Vector3(-40, 10, 30)).Add<BoxCollider>().size = new Vector3(300, 30, 10);
        PlayerLoop.Run(0.1f);
        TouchScreen(Aim);
        PlayerLoop.Run(1.5f);
        TouchScreen(Aim);
        // The gas is read after the shot and the start of the pull, so only the jump boost's burn
        // is measured: 2 for charaSelect 1 and 3 for charaSelect 2.
        int gas = game.guss;
        Host.Touch(GameObject.Find("GUI_Jump"));
        PlayerLoop.Run(1.5f);
        Assert.Equal(gas - burnt, game.guss);
        Assert.NotNull(GameObject.Find("SmokeRittai"));
    }
}

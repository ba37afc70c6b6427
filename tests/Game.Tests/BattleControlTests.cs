/*
 * Drives the battle scene through touches and game time and checks how the player responds: the
 * attack combo with its blade and trail, the jump arc, the double-tap change into a titan and
 * back, the back-key menu, the move stick and titan kicks. A touch is released by sending an Ended
 * phase for one frame and then clearing Input.touches; StageParts.Tap is given a time in seconds.
 */
using UnityEngine;
using Xunit;

public class BattleControlTests
{
    [Theory]
    [InlineData(1, "attack", "attack")]
    [InlineData(2, "attack2", "attack")]
    [InlineData(3, "attack2", "attack3")]
    public void TheAttackComboIsGatedByTheAttackLevel(int lvAtk, string second, string third)
    {
        BattleScene.Build();
        PlayerPrefs.SetInt("lvAtk", lvAtk);
        PlayerLoop.Run(0.1f);
        GameObject chara = BattleScene.Chara;
        GameObject blade = chara.transform.Find("AttackEriaR").gameObject;
        TrailRenderer trail = chara.transform.Find("TrailR").GetComponent<TrailRenderer>();
        // The blade area starts inactive; the trail is on 0.2 s into the attack, but the blade
        // only by 0.3 s.
        Assert.False(blade.active);

        Host.Touch(GameObject.Find("GUI_Attack"));
        PlayerLoop.Run(0.2f);
        Assert.True(chara.animation.IsPlaying("attack"));
        Assert.True(trail.enabled);
        PlayerLoop.Run(0.1f);
        Assert.True(blade.active);
        // The Ended frame followed by an empty touch list leaves no touch in progress before the
        // next tap.
        Host.Touch(GameObject.Find("GUI_Attack"), TouchPhase.Ended);
        PlayerLoop.Frame();
        Input.touches = new Touch[0];
        PlayerLoop.Frame();

        // Attack level 1 replays attack for both follow-ups, level 2 reaches attack2 and falls
        // back to attack, and level 3 runs attack, attack2, attack3.
        StageParts.Tap("GUI_Attack", 0.44f);
        Assert.True(chara.animation.IsPlaying(second));
        StageParts.Tap("GUI_Attack", 0.34f);
        Assert.True(chara.animation.IsPlaying(third));
        // One second after the last swing, both the blade area and the trail are off again.
        PlayerLoop.Run(1);
        Assert.False(blade.active);
        Assert.False(trail.enabled);
    }

    [Fact]
    public void AJumpTapLiftsErenAndHeIsBackOnTheGroundWithinASecondAndAHalf()
    {
        BattleScene.Build();
        // Half a second lets the player settle, so the recorded ground height is the resting one.
        PlayerLoop.Run(0.5f);
        Transform player = BattleScene.Player.transform;
        float ground = player.position.y;
        StageParts.Tap("GUI_Jump");
        PlayerLoop.Run(0.3f);
        // 0.3 s after the tap the player is more than 5 units up, and 1.4 s after it he is back at
        // the ground height to three decimals.
        Assert.True(player.position.y > ground + 5);
        PlayerLoop.Run(1.1f);
        Assert.Equal(ground, player.position.y, 3);
    }

    [Fact]
    public void ADoubleTapOnJumpTurnsErenIntoATitanAndBack()
    {
        ConChara2 game = BattleScene.Build();
        PlayerLoop.Run(0.5f);
        GameObject human = BattleScene.Chara;
        CameraRelativeControl control = BattleScene.Player.GetComponent<CameraRelativeControl>();
        CharacterController body = BattleScene.Player.GetComponent<CharacterController>();
        float cameraHeight = GameObject.Find("CameraOffset").transform.position.y;

        // Two jump taps 0.04 s apart: the first starts an ordinary jump and the second turns the
        // player into a titan.
        StageParts.Tap("GUI_Jump", 0.04f);
        Assert.True(human.animation.IsPlaying("jump"));
        StageParts.Tap("GUI_Jump", 0.04f);
        Assert.True(game.titanFlg);
        Assert.False(human.active);
        Assert.Equal("titan_eren(Clone)", BattleScene.Chara.name);
        // As a titan the player has life 50, speed 25, jump speed 250 and controller height 42,
        // and the camera offset is more than 30 units higher; the human object is kept inactive,
        // not destroyed.
        Assert.Equal(50, game.life);
        Assert.Equal(25, control.speed);
        Assert.Equal(250, control.jumpSpeed);
        Assert.Equal(42, body.height);
        Assert.NotNull(GameObject.Find("ChangeSmoke(Clone)"));
        Assert.True(GameObject.Find("CameraOffset").transform.position.y > cameraHeight + 30);

        // After 3.5 s another double tap brings back the same human object with speed 7, jump
        // speed 33 and height 3.
        PlayerLoop.Run(3.5f);
        StageParts.Tap("GUI_Jump", 0.04f);
        StageParts.Tap("GUI_Jump", 0.04f);
        Assert.False(game.titanFlg);
        Assert.True(human.active);
        Assert.Same(human, BattleScene.Chara);
        Assert.Equal(7, control.speed);
        Assert.Equal(33, control.jumpSpeed);
        Assert.Equal(3, body.height);
    }

    [Fact]
    public void TheBackKeyOpensTheMenuAndYesLeavesTheStage()
    {
        BattleScene.Build();
        GameObject menu = Host.Make("MenuObj", Vector3.zero);
        // The menu template gets a yes button and is registered as the MenuObj resource, whose
        // clone the back key creates.
        Host.Button("Bt_yes", StageParts.GuiOrigin.x + 400, StageParts.GuiOrigin.y + 300, menu);
        Resources.Add("MenuObj", menu);
        PlayerLoop.Run(0.1f);
        // Escape stays held across frames for 0.1 s; exactly one menu clone shows that the held
        // key opens the menu once.
        Input.heldKeys.Add(KeyCode.Escape);
        PlayerLoop.Run(0.1f);
        Input.heldKeys.Clear();
        Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "MenuObj(Clone)");
        Host.Touch(GameObject.Find("Bt_yes"));
        Assert.Equal("selectLv", Host.RunUntilLevel(0.1f));
    }

    [Fact]
    public void TheMoveStickFollowsTheTouchWithinTwoUnitsAndSnapsBack()
    {
        BattleScene.Build();
        PlayerLoop.Run(0.1f);
        GameObject stick = GameObject.Find("GUI_Con");
        Vector3 rest = stick.transform.position;
        // The touch point is 5 units right of the stick and 1 unit up, given relative to the main
        // camera's position.
        Host.Touch(rest + new Vector3(5, 1, 0) - Camera.main.transform.position);
        PlayerLoop.Run(0.1f);
        // The offset (5, 1) becomes (2, 1): x is limited to 2 on its own, since a radial limit of
        // 2 would give about (1.96, 0.39).
        Assert.Equal(rest + new Vector3(2, 1, 0), stick.transform.position);
        Assert.True(BattleScene.Chara.animation.IsPlaying("work"));
        Assert.True(stick.GetComponent<PosReset>().touch);
        Host.Touch(stick, TouchPhase.Ended);
        PlayerLoop.Frame();
        Input.touches = new Touch[0];
        PlayerLoop.Run(0.2f);
        // 0.2 s after release the stick is back at rest, its PosReset touch flag is off and the
        // idol animation plays.
        Assert.Equal(rest, stick.transform.position);
        Assert.False(stick.GetComponent<PosReset>().touch);
        Assert.True(BattleScene.Chara.animation.IsPlaying("idol"));
    }

    [Theory]
    [InlineData(3, "kick1", "kick1", "kick1")]
    [InlineData(4, "kick1", "kick2", "kick1")]
    [InlineData(7, "kick1", "kick2", "kick4")]
    public void TitanKicksAreGatedByTheAttackLevel(int lvAtk, string first, string second, string third)
    {
        ConChara2 game = BattleScene.Build();
        PlayerPrefs.SetInt("lvAtk", lvAtk);
        PlayerLoop.Run(0.5f);
        StageParts.Tap("GUI_Jump");
        StageParts.Tap("GUI_Jump");
        Assert.True(game.titanFlg);
        PlayerLoop.Run(2);
        GameObject titan = BattleScene.Chara;
        StageParts.Tap("GUI_WireR");
        // Attack level 3 gives kick1 every time, level 4 goes kick1, kick2, kick1, and level 7
        // reaches kick4 as the third kick; the taps are 0.3 s and then 0.5 s apart.
        Assert.True(titan.animation.IsPlaying(first));
        PlayerLoop.Run(0.3f);
        StageParts.Tap("GUI_WireR");
        Assert.True(titan.animation.IsPlaying(second));
        PlayerLoop.Run(0.5f);
        StageParts.Tap("GUI_WireR");
        Assert.True(titan.animation.IsPlaying(third));
    }
}

/*
 * Simulates a two-player Photon duel on the online stage by setting PhotonNetwork fields and
 * PhotonView ownership by hand. It checks the stand-by countdown, animation sync between the local
 * and remote copies, titan-side attacks and deaths, and each way the duel ends. Duel sets up the
 * room, and Character or View add the network copies. Tests then step PlayerLoop and read
 * StageParts.Status and loopFlg, and the ending scenarios expect the title level from
 * Host.RunUntilLevel.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class OnlineTests
{
    /// <summary>
    /// Two objects can share a view id, one mine and one not, to stand for the local and remote
    /// copies of one networked object.
    /// </summary>
    static PhotonView View(GameObject g, int viewID, bool mine)
    {
        PhotonView view = g.Add<PhotonView>();
        view.viewID = viewID;
        view.isMine = mine;
        return view;
    }

    // The duel as Photon hands it over: connected, two players in the room, an enemy titan counted; this side
    // plays the human (its CameraGUI view is mine) or a titan.
    static ConChara2 Duel(bool humanSide = true)
    {
        ConChara2 game = BattleScene.Build("online_stage");
        game.GetComponent<PhotonView>().isMine = humanSide;
        PhotonNetwork.connected = true;
        PhotonNetwork.isMasterClient = false;
        PhotonNetwork.room = new Room { playerCount = 2 };
        TitanPrefab.RegisterMeshes();
        TitanPrefab.Build("3");
        return game;
    }

    // A human player's character as the network brings it in, tagged Chara: its view is mine on its player's side.
    static GameObject Character(int viewID, bool mine)
    {
        GameObject chara = BattleScene.Human("eren(Clone)", mine ? BattleScene.Player : null);
        View(chara, viewID, mine);
        chara.Add<PhotonAnmSync>();
        return chara;
    }

    [Fact]
    public void MyAttackIsPlayedByTheOtherCopyAndTheDuelEnds()
    {
        ConChara2 game = Duel();
        GameObject mine = Character(5, true);
        GameObject other = Character(5, false);
        // After the first frame the stand-by Chara is gone, the status reads Waiting, and one
        // enemy titan is counted. After 5.5 s the room is closed and the battle status shows.
        PlayerLoop.Frame();
        Assert.Null(GameObject.Find("Chara"));
        Assert.Equal("Waiting", StageParts.Status);
        Assert.Equal(1, game.titanList);
        PlayerLoop.Run(5.5f);
        Assert.False(PhotonNetwork.room.open);
        Assert.StartsWith("Life:100 Gas:100 Enemy:1", StageParts.Status);
        // The remote copy ends up parented under the Player.
        Assert.Same(BattleScene.Player.transform, other.transform.parent);

        // A 0.34 s tap on GUI_Attack sets ATTACK1 locally, and the remote copy plays the attack
        // clip.
        StageParts.Tap("GUI_Attack", 0.34f);
        Assert.Equal((byte)ConChara2.AnimeStateEnum.ATTACK1, game.animeState);
        Assert.True(other.animation.IsPlaying("attack"));

        // After a player disconnects, the loop stops within 2.5 s, the status reads You win, and
        // the title level loads within 6 s.
        game.OnPhotonPlayerDisconnected(new PhotonPlayer());
        PlayerLoop.Run(2.5f);
        Assert.False(game.loopFlg);
        Assert.Equal("You win", StageParts.Status);
        Assert.Equal("title", Host.RunUntilLevel(6));
    }

    [Fact]
    public void OnTheTitanSideTheHumanGoingDownWins()
    {
        ConChara2 game = Duel(humanSide: false);
        GameObject human = Character(5, false);
        human.animation["down"].length = 3;
        PhotonView humanSide = View(Host.Make("humanSide", Vector3.zero), 5, true);
        PlayerLoop.Run(5.5f);
        // The other side sends gameEnd and, two seconds later, its DOWN animation; 2.5 s after
        // that this titan side has won.
        humanSide.RPC("gameEnd", PhotonTargets.Others);
        PlayerLoop.Run(2);
        humanSide.RPC("playerAnime", PhotonTargets.Others, (byte)ConChara2.AnimeStateEnum.DOWN);
        PlayerLoop.Run(2.5f);
        Assert.False(game.loopFlg);
        Assert.Equal("You win", StageParts.Status);
        Assert.Equal("title", Host.RunUntilLevel(6));
    }

    [Fact]
    public void APlayerTitanAttacksByButtonAndItsDeathReachesTheOtherCopy()
    {
        ConChara2 game = Duel(humanSide: false);
        GameObject player = BattleScene.Player;
        View(player, 2, true);
        GameObject mine = TitanPrefab.Build("9");
        mine.tag = "Enemy";
        mine.transform.parent = player.transform;
        View(mine, 9, true);
        PlayerEnemy enemy = mine.Add<PlayerEnemy>();
        mine.Add<EnemyDataSync>();
        GameObject other = TitanPrefab.Build("9");
        View(other, 9, false);
        other.Add<EnemyDataSync>();
        PlayerLoop.Run(0.1f);
        // Expected local scale and CameraOffset height for each titan form name: form 9 gives
        // scale 1.5 and a camera height of 19, and the remote copy must match the local scale.
        var sizes = new System.Collections.Generic.Dictionary<string, (float scale, float camera)> { ["3"] = (0.5f, 3), ["6"] = (1, 9), ["9"] = (1.5f, 19), ["15"] = (2, 25) };
        Assert.Equal(sizes[mine.name].scale, mine.transform.localScale.x);
        Assert.Equal(sizes[mine.name].camera, GameObject.Find("CameraOffset").transform.position.y);
        Assert.Equal(mine.transform.localScale, other.transform.localScale);

        PlayerLoop.Run(5.5f);
        Host.Touch(GameObject.Find("GUI_WireL"));
        PlayerLoop.Run(0.2f);
        // Clears the touches to let go of the wire button. Holding GUI_WireL made the player titan
        // headslide, set the attack flag and enemy state 3, and the remote copy plays the same
        // clip.
        Input.touches = new Touch[0];
        Assert.True(mine.animation.IsPlaying("headSliding"));
        Assert.True(game.isPlayerEnemyATK);
        Assert.Equal(3, enemy.animeState);
        Assert.True(other.animation.IsPlaying("headSliding"));

        GameObject menu = Host.Make("MenuObj", Vector3.zero);
        // A confirm menu with Bt_yes at GUI offset (400, 300); touching it sets the weak-point hit
        // flag on both the local and remote titan.
        Host.Button("Bt_yes", StageParts.GuiOrigin.x + 400, StageParts.GuiOrigin.y + 300, menu);
        PlayerLoop.Run(1.5f);
        Host.Touch(GameObject.Find("Bt_yes"));
        PlayerLoop.Run(0.2f);
        Assert.True(mine.GetComponent<ConTitan2>().CTWcash.hitWeekFlg);
        Assert.True(other.GetComponent<ConTitan2>().CTWcash.hitWeekFlg);
    }

    [Fact]
    public void TheMasterLeavingEndsTheDuelAndTestLogsTheRoom()
    {
        ConChara2 game = Duel();
        var log = new StringWriter();
        // Captures console output so the log lines from the Test component can be checked.
        System.Console.SetOut(log);
        GameObject probe = Host.Make("probe", Vector3.zero);
        View(probe, 3, true);
        probe.Add<Test>();
        PlayerLoop.Run(5.5f);
        // A master switch ends the duel with Enemy run away. The player count is then dropped to
        // 1, and within 1.1 s the log holds the three expected lines.
        game.OnMasterClientSwitched(new PhotonPlayer());
        PlayerLoop.Frame();
        Assert.Equal("Enemy run away", StageParts.Status);
        PhotonNetwork.room.playerCount = 1;
        PlayerLoop.Run(1.1f);
        Assert.Contains("TstTrue", log.ToString());
        Assert.Contains("sampler room.playerCount 2", log.ToString());
        Assert.Contains("sampler end1", log.ToString());
    }
}

// The "minigame" scene: CameraGUI with MiniGameStage and the stage parts, the player on the wall top, the two
// stage looks, and the giant titan pacing between HajiL and HajiR with its hands OyaR1 / OyaL1.
using UnityEngine;

/// <summary>
/// Builds the "minigame" level on the shared stage parts, saving stage and difficulty, and returns
/// the MiniGameStage added to the "CameraGUI" camera. The player rig and its "eren" child stand on
/// a 100-wide WallTop box. Two "LineObj" thrown objects, each a trigger with MiniGameObj and a
/// damage sound, go into Resources under the horse and rock paths. When titan is set, a
/// MiniGameTitan with its hands OyaR1 and OyaL1 stands at z 150 between the HajiL and HajiR
/// triggers.
/// </summary>
public static class MiniGameScene
{
    public static MiniGameStage Build(int stage, int gameLV, bool titan = true)
    {
        StageParts.Build("minigame", stage, gameLV);
        Host.Make("WallTop", new Vector3(15, 35.9f, 18)).Add<BoxCollider>().size = new Vector3(100, 1, 100);
        // WallTop's box is centred at y 35.9 and is 1 thick, so its top is at 36.4; the player
        // starts 1 unit above that.
        GameObject player = StageParts.Player(new Vector3(15, 37.4f, 18));
        Host.Make("eren", player.transform.position, player, "Chara").Add<Animation>();
        Host.Make("MiniGame_lv1", Vector3.zero);
        Host.Make("MiniGame_lv2", Vector3.zero);
        Host.Make("sky", Vector3.zero, Host.Make("newskydoomd", Vector3.zero)).Add<SkinnedMeshRenderer>();
        foreach (string end in new[] { "HajiL", "HajiR" })
        {
            // HajiL sits at x -60 and HajiR at x 90, each 75 from the titan's x of 15.
            GameObject haji = Host.Make(end, new Vector3(end == "HajiL" ? -60 : 90, 20, 150));
            haji.Add<BoxCollider>().isTrigger = true;
        }
        foreach (string path in new[] { "minigame/horse/LineObj", "minigame/rock/LineObj" })
        {
            // A bare new GameObject rather than Host.Make: it stays at the origin with no parent,
            // and only its registration under the path matters.
            GameObject thrown = new GameObject("LineObj");
            thrown.Add<BoxCollider>().size = new Vector3(2, 2, 2);
            thrown.collider.isTrigger = true;
            thrown.Add<MiniGameObj>().se_damage = Host.Sound(thrown, "se_damage");
            Resources.Add(path, thrown);
        }
        if (titan)
        {
            GameObject giant = Host.Make("MiniGameTitan", new Vector3(15, 20, 150));
            giant.Add<Animation>();
            giant.Add<BoxCollider>().size = new Vector3(10, 40, 10);
            giant.Add<MiniGameTitan>();
            Host.Make("OyaR1", new Vector3(25, 40, 140), giant);
            Host.Make("OyaL1", new Vector3(5, 40, 140), giant);
        }
        // The stage script is added last, when every object built above already exists.
        return StageParts.Controls("CameraGUI").Add<MiniGameStage>();
    }
}

// The "minigame_taihou" scene: CameraGUI with MiniGameStage_taihou and the stage parts, the cannon (taihou,
// taihou_rot, the muzzle hassyaguti), the aiming "Camera" and hyoujunL, six shells behind the cannon, titans.
using UnityEngine;

public static class CannonScene
{
    /// <summary>
    /// Builds the cannon mini-game for a stage and difficulty: the cannon, its muzzle hassyaguti
    /// two units ahead, the aiming camera, and six loose shells tagged AttackEria, spaced 4 apart
    /// from x -10. CameraGUI holds MiniGameStage_taihou, wired to the muzzle and the firing sound.
    /// </summary>
    public static MiniGameStage_taihou Build(int stage, int gameLV)
    {
        StageParts.Build("minigame_taihou", stage, gameLV);
        TitanPrefab.RegisterMeshes();
        Host.Make("sky", Vector3.zero, Host.Make("newskydoomd", Vector3.zero)).Add<SkinnedMeshRenderer>();
        GameObject cannon = Host.Make("taihou", new Vector3(0, 20, 0));
        Host.Make("taihou_rot", new Vector3(0, 20, 0), cannon);
        GameObject muzzle = Host.Make("hassyaguti", new Vector3(0, 20, 2), cannon);
        Host.Make("hyoujunL", Vector3.zero);
        Host.Make("Camera", new Vector3(-480, -300, -20)).Add<Camera>();
        for (int i = 0; i < 6; i++)
        {
            GameObject shell = Host.Make("houdan", new Vector3(-10 + 4 * i, 20, -1), tag: "AttackEria");
            // With isKinematic false the shells are moved by physics, so they can fall and
            // collide.
            shell.Add<Rigidbody>().isKinematic = false;
            shell.Add<BoxCollider>();
            shell.Add<ConHoudan>().se_exprotion = Host.Sound(shell, "se_exprotion");
        }
        GameObject camera = StageParts.Controls("CameraGUI");
        MiniGameStage_taihou game = camera.Add<MiniGameStage_taihou>();
        game.hassyaguti = muzzle.transform;
        game.se_taihou = Host.Sound(camera, "se_taihou");
        return game;
    }

    /// <summary>
    /// Adds a named enemy titan 600 units ahead at cannon height, with a 20 by 40 by 20 collider, a
    /// Skin mesh, and ConTaihouTitan with its damage sound.
    /// </summary>
    public static ConTaihouTitan Titan(string name)
    {
        GameObject titan = Host.Make(name, new Vector3(0, 20, 600), tag: "Enemy");
        titan.Add<Animation>();
        titan.Add<BoxCollider>().size = new Vector3(20, 40, 20);
        Host.Make("Skin", titan.transform.position, titan).Add<SkinnedMeshRenderer>();
        ConTaihouTitan runner = titan.Add<ConTaihouTitan>();
        runner.se_damage = Host.Sound(titan, "se_damage");
        return runner;
    }
}

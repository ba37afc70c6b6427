// The "run" scene: the main camera with ConRunStage, the stage parts, the two tracks RunStage_lv1 / RunStage_lv2,
// the sub-character, and the obstacles and titans that the test places.
using UnityEngine;

public static class RunScene
{
    public static ConRunStage Build(int stage, int gameLV)
    {
        StageParts.Build("run", stage, gameLV);
        // The track material is looked up by this name; stage 50 puts it on the Ground.
        Resources.Add("Grass (Hill)", new Material { name = "Grass (Hill)" });
        TitanPrefab.RegisterMeshes();
        StageParts.Player(new Vector3(0, 1, 0));
        // The sub-character is not a child of the player, so it moves only where the stage moves
        // it.
        Host.Make("eren", new Vector3(0, 1, 0), tag: "Chara").Add<Animation>();
        Host.Make("RunStage_lv1", Vector3.zero);
        Host.Make("RunStage_lv2", Vector3.zero);
        // Here the GUI camera is the one named "Main Camera", and ConRunStage goes on it.
        return StageParts.Controls("Main Camera").Add<ConRunStage>();
    }

    public static RunObject Obstacle(string name)
    {
        // Obstacles start 500 down the track.
        GameObject obstacle = Host.Make(name, new Vector3(0, 1, 500));
        obstacle.Add<BoxCollider>().isTrigger = true;
        RunObject run = obstacle.Add<RunObject>();
        run.se_damage = Host.Sound(obstacle, "se_damage");
        return run;
    }

    // A titan at the far end of the track: its attack zones in front, its damaging parts.
    public static RunStageTitan Titan(string name, Vector3 at)
    {
        GameObject titan = Host.Make(name, at);
        titan.Add<Animation>();
        RunStageTitan run = titan.Add<RunStageTitan>();
        Host.Make("Skin", at, titan).Add<SkinnedMeshRenderer>();
        // The attack zones are 6-unit cubes and the damaging parts are 4-unit cubes. All of them
        // are centred on the titan.
        foreach (string zone in new[] { "TitanAElong", "TitanAE", "TitanAEund", "TitanAEfaceF" })
        {
            GameObject z = Host.Make(zone, at, titan);
            BoxCollider box = z.Add<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(6, 6, 6);
            z.Add<RunTitanAE>();
        }
        foreach (string part in new[] { "BodyAE", "TitanHandL", "TitanHandR", "FootAE", "HeadAE" })
        {
            GameObject p = Host.Make(part, at, titan);
            BoxCollider box = p.Add<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(4, 4, 4);
            p.Add<RunTitanPartAE>().se_damage = Host.Sound(p, "se_damage");
        }
        return run;
    }
}

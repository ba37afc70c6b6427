// A battle stage ("1", "outStage", "tutrial", "online_stage") as the engine builds it: the stand-by character
// "Chara" under the Player, CameraGUI (the main camera) with ConChara2 (online, with its PhotonView) and the stage
// parts, the attack and wire buttons, the wire-blocked areas in front of WireEriaCamera, the wire gear Rittai, the
// pick-ups, and the prefabs that ConChara2 loads (the titan forms kick with attack areas at their feet).
using UnityEngine;

public static class BattleScene
{
    /// <summary>
    /// Each path starts with "chara/". Build strips those 6 characters and lower-cases the rest, so
    /// "chara/Mikasa" is registered as "mikasa".
    /// </summary>
    public static readonly string[] Characters = { "chara/Mikasa", "chara/Almin", "chara/Veltlt", "chara/Liner", "chara/Rivai", "chara/Ani", "chara/Kurisuta", "chara/Yumiru", "chara/Hanji", "chara/Almin_lv2", "chara/Eren_lv2", "chara/Mikasa_lv2", "chara/Rivai_lv2", "chara/Sd_almin", "chara/Sd_eren", "chara/Sd_mikasa" };
    /// <summary>
    /// "titan_eren" has no '/'. IndexOf gives -1, so the name starts at 0 and is kept whole.
    /// </summary>
    public static readonly string[] TitanForms = { "titan_eren", "chara/titan_super_player", "chara/titan_armor_player", "chara/titan_woman_player", "chara/titan_yumiru" };
    public static readonly string[] Items = { "blade", "gas_bonbe", "life_box", "coin" };

    // The battle field lies where TitanAsimoto2 keeps a titan's feet (from -3 to -2.5): the Ground's top at -3.
    public const float GroundTop = -3;

    /// <summary>
    /// Level "1" is the default battle stage.
    /// </summary>
    public static ConChara2 Build(string level = "1")
    {
        // The Ground's centre goes to -3.5 and its height is 1, so its top lies at GroundTop.
        StageParts.Build(level, groundTop: GroundTop);
        // The player stands 1 above the Ground's top, at y -2.
        GameObject player = StageParts.Player(new Vector3(0, GroundTop + 1, 0));
        Human("Chara", player);

        GameObject gui = StageParts.Controls("CameraGUI");
        // Only the online stage carries a PhotonView.
        if (level == "online_stage") gui.Add<PhotonView>();
        ConChara2 game = gui.Add<ConChara2>();
        game.se_smoke = Host.Sound(gui, "se_smoke");
        StageParts.Gui("GUI_Attack", 800, 40);
        StageParts.Gui("GUI_WireL", 200, 40);
        StageParts.Gui("GUI_WireR", 300, 40);

        // The wire camera sits 5000 below the field, so its blocking areas stay out of the battle.
        GameObject wireEria = Host.Make("WireEriaCamera", new Vector3(0, -5000, -1));
        wireEria.Add<Camera>();
        foreach (string name in new[] { "WE_bt", "WE_Con", "WE_rot" })
        {
            // The 960 × 150 boxes, centred at (480, -4925), cover x 0..960 and y -5000..-4850.
            // They sit 1 in front of the wire camera.
            GameObject block = Host.Make(name, new Vector3(480, -4925, 0));
            block.layer = 4;
            block.Add<BoxCollider>().size = new Vector3(960, 150, 1);
            block.Add<Renderer>();
        }

        Host.Make("newskydoomd", new Vector3(0, 0, 0));
        Host.Make("sky", Vector3.zero, GameObject.Find("newskydoomd")).Add<SkinnedMeshRenderer>();

        GameObject rittai = Host.Make("Rittai", Vector3.zero);
        RittaiKidou2 gear = rittai.Add<RittaiKidou2>();
        gear.se_hassya = Host.Sound(rittai, "se_hassya");
        gear.se_move = Host.Sound(rittai, "se_move");
        gear.se_gasgire = Host.Sound(rittai, "se_gasgire");
        // Wire("L") is built first. Its root is then joined by a FixedJoint to the root of the R
        // wire built after it.
        Wire("L", rittai).Add<FixedJoint>().connectedBody = Wire("R", rittai).rigidbody;
        Host.Make("SmokeRittai", Vector3.zero, rittai);
        Host.Make("hyoujunR", Vector3.zero, rittai);
        Host.Make("hyoujunL", Vector3.zero, rittai);
        Host.Make("wireL", Vector3.zero, rittai).Add<SkinnedMeshRenderer>();
        // The pivot follows the player, and the view hangs off it through CameraOffset.
        GameObject pivot = Host.Make("CameraPivot", player.transform.position, rittai);
        pivot.Add<FollowTransform>().targetTransform = player.transform;
        game.cameraPivot = pivot.transform;
        GameObject offset = Host.Make("CameraOffset", player.transform.position, pivot);
        // The camera sits at (-480, -320) from the player, so the player shows at those screen
        // coordinates.
        Host.Make("Camera", player.transform.position + new Vector3(-480, -320, -10), offset).Add<Camera>();

        // The pick-ups stand in a row at x 150, 160, 170 and 180, 1 above the Ground.
        for (int i = 0; i < Items.Length; i++) Item(Items[i], new Vector3(150 + 10 * i, GroundTop + 1, 150));

        // With no player given, each model is left unparented at the origin.
        foreach (string path in Characters) Resources.Add(path, Human(path.Substring(6).ToLower(), null));
        foreach (string path in TitanForms)
        {
            GameObject form = Human(path.Substring(path.IndexOf('/') + 1), null);
            foreach (string side in new[] { "AttackEriaRf", "AttackEriaLf" })
            {
                // Set by world position: the form is at the origin, so both foot areas sit at y
                // -42.
                GameObject foot = Host.Make(side, new Vector3(0, -42, 0), form, "AttackEria");
                BoxCollider area = foot.Add<BoxCollider>();
                area.size = new Vector3(8, 6, 8);
                area.isTrigger = true;
                foot.Add<ConPlayerAttack>().se_zangeki1 = Host.Sound(foot, "se_zangeki1");
            }
            Resources.Add(path, form);
        }
        return game;
    }

    // A character model tagged "Chara", with its blades (AttackEriaR / AttackEriaL) in its hands.
    public static GameObject Human(string name, GameObject player)
    {
        // Without a player the model has no parent and starts at the origin.
        GameObject chara = Host.Make(name, player == null ? Vector3.zero : player.transform.position, player, "Chara");
        chara.Add<Animation>();
        foreach (string side in new[] { "AttackEriaR", "AttackEriaL" })
        {
            GameObject blade = Host.Make(side, chara.transform.position, chara, "AttackEria");
            blade.Add<BoxCollider>().isTrigger = true;
            blade.Add<ConPlayerAttack>().se_zangeki1 = Host.Sound(blade, "se_zangeki1");
        }
        GameObject trail = Host.Make("TrailR", chara.transform.position, chara);
        trail.Add<TrailRenderer>().enabled = false;
        trail.Add<ConTrail>();
        trail = Host.Make("TrailL", chara.transform.position, chara);
        trail.Add<TrailRenderer>().enabled = false;
        trail.Add<ConTrail>();
        return chara;
    }

    // La / Ra follow the player and pull it along their spring to the tips Lb / Rb; La and Ra, the two ends of one
    // harness, are joined, and each has a small solid collider to land on the ground with.
    static GameObject Wire(string side, GameObject rittai)
    {
        // Player is found by its tag, so the player rig must exist before any wire is built.
        GameObject tip = Host.Make(side + "b", Player.transform.position, rittai);
        tip.Add<Rigidbody>().isKinematic = true;
        tip.Add<BoxCollider>();
        tip.Add<ConWireHit>();
        GameObject root = Host.Make(side + "a", Player.transform.position, rittai);
        root.Add<Rigidbody>().isKinematic = true;
        root.Add<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        root.Add<SpringJoint>().connectedBody = tip.rigidbody;
        return root;
    }

    public static GameObject Item(string name, Vector3 at, GameObject parent = null)
    {
        GameObject item = Host.Make(name, at, parent);
        item.Add<BoxCollider>().isTrigger = true;
        TouchedItem touched = item.Add<TouchedItem>();
        touched.se_touch = Host.Sound(item, "se_touch");
        touched.se_coin = Host.Sound(item, "se_coin");
        touched.se_spItem = Host.Sound(item, "se_spItem");
        return item;
    }

    /// <summary>
    /// This looks the object up by tag on every call and gives null when none is tagged.
    /// </summary>
    public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    public static GameObject Chara { get { return GameObject.FindGameObjectWithTag("Chara"); } }

}

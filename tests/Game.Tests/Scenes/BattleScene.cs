// A battle stage ("1", "outStage", "tutrial", "online_stage") as the engine builds it: CameraGUI (the main
// camera) with ConChara2 and its layer-8 buttons, the wire-blocked areas in front of WireEriaCamera, the player
// rig on the Ground, the wire gear Rittai, the pick-ups, and the prefabs that ConChara2 loads.
using UnityEngine;

public static class BattleScene
{
    public static readonly Vector3 GuiOrigin = new Vector3(0, 5000, 0);
    public static readonly string[] Characters = { "chara/Mikasa", "chara/Almin", "chara/Veltlt", "chara/Liner", "chara/Rivai", "chara/Ani", "chara/Kurisuta", "chara/Yumiru", "chara/Hanji", "chara/Almin_lv2", "chara/Eren_lv2", "chara/Mikasa_lv2", "chara/Rivai_lv2", "chara/Sd_almin", "chara/Sd_eren", "chara/Sd_mikasa" };
    public static readonly string[] TitanForms = { "titan_eren", "chara/titan_super_player", "chara/titan_armor_player", "chara/titan_woman_player", "chara/titan_yumiru" };
    public static readonly string[] Items = { "blade", "gas_bonbe", "life_box", "coin" };

    public static ConChara2 Build(string level = "1")
    {
        PlayerLoop.Reset(level);
        // The player rig first: its controller starts before the scripts that use it.
        GameObject player = Host.Make("Player", new Vector3(0, 1, 0), tag: "Player");
        player.Add<CharacterController>();
        player.Add<CameraRelativeControl>();
        Human("eren", player);

        GameObject gui = Host.Make("CameraGUI", GuiOrigin + new Vector3(0, 0, -10), tag: "MainCamera");
        gui.Add<Camera>();
        ConChara2 game = gui.Add<ConChara2>();
        game.se_smoke = Host.Sound(gui);
        Host.Make("GUI_Life", GuiOrigin + new Vector3(480, 600, 0)).Add<TextMesh>();
        Gui("GUI_Con", 100, 100).Add<PosReset>();
        Gui("GUI_CameraRot", 860, 100).Add<PosReset>();
        Gui("GUI_Jump", 700, 40);
        Gui("GUI_Attack", 800, 40);
        Gui("GUI_WireL", 200, 40);
        Gui("GUI_WireR", 300, 40);

        GameObject wireEria = Host.Make("WireEriaCamera", new Vector3(0, -5000, -1));
        wireEria.Add<Camera>();
        foreach (string name in new[] { "WE_bt", "WE_Con", "WE_rot" })
        {
            GameObject block = Host.Make(name, new Vector3(480, -4925, 0));
            block.layer = 4;
            block.Add<BoxCollider>().size = new Vector3(960, 150, 1);
            block.Add<Renderer>();
        }

        GameObject ground = Host.Make("Ground", new Vector3(0, -0.5f, 0));
        ground.Add<BoxCollider>().size = new Vector3(1000, 1, 1000);
        ground.Add<Renderer>();
        Host.Make("newskydoomd", new Vector3(0, 0, 0));
        Host.Make("sky", Vector3.zero, GameObject.Find("newskydoomd")).Add<SkinnedMeshRenderer>();
        Host.Sound(Host.Make("BGM", Vector3.zero));
        Host.Make("Black", GuiOrigin).Add<Renderer>().material.color = new Color(0, 0, 0, 0);

        GameObject rittai = Host.Make("Rittai", Vector3.zero);
        RittaiKidou2 gear = rittai.Add<RittaiKidou2>();
        gear.se_hassya = Host.Sound(rittai);
        gear.se_move = Host.Sound(rittai);
        gear.se_gasgire = Host.Sound(rittai);
        Wire("L", rittai);
        Wire("R", rittai);
        Host.Make("SmokeRittai", Vector3.zero, rittai);
        Host.Make("hyoujunR", Vector3.zero, rittai);
        Host.Make("hyoujunL", Vector3.zero, rittai);
        Host.Make("wireL", Vector3.zero, rittai).Add<SkinnedMeshRenderer>();
        GameObject pivot = Host.Make("CameraPivot", player.transform.position, rittai);
        pivot.Add<FollowTransform>().targetTransform = player.transform;
        game.cameraPivot = pivot.transform;
        GameObject offset = Host.Make("CameraOffset", player.transform.position, pivot);
        Host.Make("Camera", player.transform.position + new Vector3(-480, -320, -10), offset).Add<Camera>();

        for (int i = 0; i < Items.Length; i++) Item(Items[i], new Vector3(150 + 10 * i, 1, 150));

        foreach (string path in Characters) Resources.Add(path, Human(path.Substring(6).ToLower(), null));
        foreach (string path in TitanForms)
        {
            GameObject form = Human(path.Substring(path.IndexOf('/') + 1), null);
            Host.Make("AttackEriaRf", Vector3.zero, form).tag = "AttackEria";
            Host.Make("AttackEriaLf", Vector3.zero, form).tag = "AttackEria";
            Resources.Add(path, form);
        }
        foreach (string music in new[] { "BGM_tutrial", "BGM_boss", "BGM_twi", "BGM_night", "BGM_win", "BGM_lose" })
        {
            GameObject bgm = Host.Make(music, Vector3.zero);
            Host.Sound(bgm);
            Resources.Add(music, bgm);
        }
        return game;
    }

    static GameObject Gui(string name, float x, float y) { return Host.Button(name, GuiOrigin.x + x, GuiOrigin.y + y); }

    // A character model tagged "Chara", with its blades (AttackEriaR / AttackEriaL) in its hands.
    public static GameObject Human(string name, GameObject player)
    {
        GameObject chara = Host.Make(name, player == null ? Vector3.zero : player.transform.position, player, "Chara");
        chara.Add<Animation>();
        foreach (string side in new[] { "AttackEriaR", "AttackEriaL" })
        {
            GameObject blade = Host.Make(side, chara.transform.position, chara, "AttackEria");
            blade.Add<BoxCollider>().isTrigger = true;
            blade.Add<ConPlayerAttack>().se_zangeki1 = Host.Sound(blade);
        }
        GameObject trail = Host.Make("TrailR", chara.transform.position, chara);
        trail.Add<TrailRenderer>().enabled = false;
        trail.Add<ConTrail>();
        trail = Host.Make("TrailL", chara.transform.position, chara);
        trail.Add<TrailRenderer>().enabled = false;
        trail.Add<ConTrail>();
        return chara;
    }

    // La / Ra follow the player and pull it along their spring to the tips Lb / Rb.
    static void Wire(string side, GameObject rittai)
    {
        GameObject tip = Host.Make(side + "b", new Vector3(0, 1, 0), rittai);
        tip.Add<Rigidbody>().isKinematic = true;
        tip.Add<BoxCollider>();
        tip.Add<ConWireHit>();
        GameObject root = Host.Make(side + "a", new Vector3(0, 1, 0), rittai);
        root.Add<Rigidbody>().isKinematic = true;
        root.Add<SpringJoint>().connectedBody = tip.rigidbody;
    }

    public static GameObject Item(string name, Vector3 at, GameObject parent = null)
    {
        GameObject item = Host.Make(name, at, parent);
        item.Add<BoxCollider>().isTrigger = true;
        TouchedItem touched = item.Add<TouchedItem>();
        touched.se_touch = Host.Sound(item);
        touched.se_coin = Host.Sound(item);
        touched.se_spItem = Host.Sound(item);
        return item;
    }

    public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
    public static GameObject Chara { get { return GameObject.FindGameObjectWithTag("Chara"); } }
    public static string Status { get { return GameObject.Find("GUI_Life").GetComponent<TextMesh>().text; } }

    // A tap on a button: held, lifted (one frame of Ended), gone.
    public static void Tap(string button, float hold = 0.04f)
    {
        Host.Touch(GameObject.Find(button));
        PlayerLoop.Run(hold);
        Host.Touch(GameObject.Find(button), TouchPhase.Ended);
        PlayerLoop.Frame();
        Input.touches = new Touch[0];
        PlayerLoop.Frame();
    }
}

// What every stage scene holds: the player rig on the Ground, the main camera over the layer-8 sticks and jump
// button, the status text, the curtain, the music, and the music prefabs the stages load.
using UnityEngine;

public static class StageParts
{
    /// <summary>
    /// The GUI sits 5000 above the field, so its layer-8 buttons stay apart from the stage.
    /// </summary>
    public static readonly Vector3 GuiOrigin = new Vector3(0, 5000, 0);

    // A new level of that name; the stage and difficulty saved where the scene is a mini game; the Ground's top at
    // groundTop.
    public static void Build(string level, int stage = 0, int gameLV = 0, float groundTop = 0)
    {
        PlayerLoop.Reset(level);
        // Stage 0 leaves the saved stage and difficulty as they were.
        if (stage > 0)
        {
            PlayerPrefs.SetInt("currentStage", stage);
            PlayerPrefs.SetInt("gameLV", gameLV);
        }
        // The box is 1 high and centred 0.5 below groundTop, so its top is at groundTop. For
        // example, -3 gives a centre at -3.5.
        GameObject ground = Host.Make("Ground", new Vector3(0, groundTop - 0.5f, 0));
        ground.Add<BoxCollider>().size = new Vector3(1000, 1, 1000);
        ground.Add<Renderer>();
        Host.Sound(Host.Make("BGM", Vector3.zero));
        // new Color() is all zeros: black, and fully transparent.
        Host.Make("Black", GuiOrigin).Add<Renderer>().material.color = new Color();
        foreach (string music in new[] { "BGM_tutrial", "BGM_boss", "BGM_twi", "BGM_night", "BGM_win", "BGM_lose" })
        {
            GameObject bgm = Host.Make(music, Vector3.zero);
            Host.Sound(bgm);
            // Each piece of music is registered under its own name, the same name it has in the
            // scene.
            Resources.Add(music, bgm);
        }
    }

    // The player rig first: its controller starts before the scripts that use it.
    public static GameObject Player(Vector3 at)
    {
        GameObject player = Host.Make("Player", at, tag: "Player");
        player.Add<CharacterController>();
        player.Add<CameraRelativeControl>().gravitySpeed = 5;
        return player;
    }

    // The main camera, far above the field, with the sticks, the jump button and the status text in front of it.
    public static GameObject Controls(string name)
    {
        // The camera stands 10 in front of GuiOrigin. A touch on a GUI element therefore gives
        // that element's offset from GuiOrigin.
        GameObject camera = Host.Make(name, GuiOrigin + new Vector3(0, 0, -10), tag: "MainCamera");
        camera.Add<Camera>();
        // The status text has no collider, so touches never hit it.
        Host.Make("GUI_Life", GuiOrigin + new Vector3(480, 600, 0)).Add<TextMesh>();
        Gui("GUI_Con", 100, 100).Add<PosReset>();
        Gui("GUI_CameraRot", 860, 100).Add<PosReset>();
        Gui("GUI_Jump", 700, 40);
        return camera;
    }

    public static GameObject Gui(string name, float x, float y) { return Host.Button(name, GuiOrigin.x + x, GuiOrigin.y + y); }

    public static string Status { get { return GameObject.Find("GUI_Life").GetComponent<TextMesh>().text; } }

    // A tap on a button: held, lifted (one frame of Ended), gone.
    public static void Tap(string button, float hold = 0.04f)
    {
        // Began is held for the given time. Then one frame of Ended, then one frame with no touch,
        // so each phase is seen in turn.
        Host.Touch(GameObject.Find(button));
        PlayerLoop.Run(hold);
        Host.Touch(GameObject.Find(button), TouchPhase.Ended);
        PlayerLoop.Frame();
        Input.touches = new Touch[0];
        PlayerLoop.Frame();
    }
}

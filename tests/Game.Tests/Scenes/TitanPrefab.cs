// A titan prefab as the project holds it, with ConTitan2 and its part scripts. Its nape (the plain collider on a bone
// of scale 10) sits at the root, the back area behind it, its attack zones in front, its limbs (triggers, for the
// blades) further ahead; its body falls until its solid soles, at the root, land on the Ground, and its solid upper
// body, above the soles, is tagged TitanBody; one unit of the prefab is one unit of the scene.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the titan prefab as one GameObject tree and registers it in Resources, along with ten
/// replacement meshes and two kinematic part prefabs. The root gets ConTitan2, a Rigidbody, an
/// Animation and a 30×30×60 trigger. Beneath it hang the upper body under Armature/Root, and a Neck
/// holding the nape, back area, head and face-trace area. The root also holds eight attack zones,
/// paired hands, feet, soles and limbs, the skin and a "Wark" trigger. Trigger, Zone and Limb are
/// the shared shortcuts for these children. InScene finds built titans again by their ConTitan2.
/// </summary>
public static class TitanPrefab
{
    /// <summary>
    /// Each name becomes a prefab "mesh/Mesh_N_" + name whose MeshFilter holds a mesh of that name.
    /// </summary>
    public static readonly string[] Meshes = { "short1b", "short2", "short3", "short4", "long", "hage", "short5", "short6", "long2", "long3" };

    public static readonly string[] EnemyPaths = { "enemy/lv1/3", "enemy/lv1/4", "enemy/lv1/6", "enemy/lv1/9", "enemy/lv2/3", "enemy/lv2/4", "enemy/lv2/6", "enemy/lv2/9", "enemy/lv2/15", "enemy/lv1b/3", "enemy/lv1b/4", "enemy/lv1b/9", "enemy/lv1b/15", "enemy/lv1c/15", "enemy/kikou/kikou9", "enemy/kikou/kikoub", "enemy/kikou/kikoub2", "enemy/kikou/titan_big_face1", "enemy/kikou/titan_big_face2", "enemy/boss/titan_armor", "enemy/boss/titan_super", "enemy/boss/titan_biest", "enemy/boss/titan_woman" };

    // The prefab under the paths given, or under every path the battle loads titans from.
    public static GameObject Register(string name, params string[] paths)
    {
        GameObject titan = Build(name);
        // With no paths given, the one built instance is added under all 23 EnemyPaths.
        foreach (string path in paths.Length > 0 ? paths : EnemyPaths) Resources.Add(path, titan);
        RegisterMeshes();
        foreach (string part in new[] { "titan_foot3", "titan_arm" })
        {
            GameObject p = new GameObject(part);
            // The limb part prefabs carry only a kinematic Rigidbody.
            p.Add<Rigidbody>().isKinematic = true;
            Resources.Add("titan_part/" + part, p);
        }
        return titan;
    }

    // The looks a titan swaps in.
    public static void RegisterMeshes()
    {
        foreach (string mesh in Meshes)
        {
            GameObject m = new GameObject("Mesh_N_" + mesh);
            m.Add<MeshFilter>().sharedMesh = new Mesh { name = mesh };
            Resources.Add("mesh/Mesh_N_" + mesh, m);
        }
    }

    public static GameObject Build(string name)
    {
        GameObject titan = new GameObject(name);
        titan.Add<ConTitan2>();
        titan.Add<Rigidbody>();
        titan.Add<Animation>();
        // The root's own trigger is the titan's range; TitanTests watch it grow to 3000 and return
        // to 30×30×60.
        Trigger(titan, new Vector3(30, 30, 60));

        // Body_upr1 is nested Armature/Root/Body_upr1 and tagged TitanBody; its solid 4×4×30 box,
        // centred at z 20, spans z 5 to 35.
        GameObject upper = Host.Make("Body_upr1", new Vector3(0, 2, 20), Host.Make("Root", Vector3.zero, Host.Make("Armature", Vector3.zero, titan)), "TitanBody");
        upper.Add<BoxCollider>().size = new Vector3(4, 4, 30);
        GameObject body = Host.Make("BodyAE", upper.transform.position, upper);
        // BodyAE's trigger has the same place and size as the solid body box, so the two overlap
        // exactly.
        Trigger(body, new Vector3(4, 4, 30));
        body.Add<TitanBodyAE>().se_damage = Host.Sound(body, "se_damage");

        GameObject neck = Host.Make("Neck", Vector3.zero, titan);
        GameObject nape = Host.Make("Week", new Vector3(0, 1.6f, 0), neck);
        Trigger(nape, new Vector3(0.2f, 0.3f, 0.2f));
        // The scale is applied after the trigger is sized, so the 0.2×0.3×0.2 box becomes 2×3×2 in
        // the scene and spans z -1 to 1.
        nape.transform.localScale = new Vector3(10, 10, 10);
        ConTitanWeek week = nape.Add<ConTitanWeek>();
        week.se_zangeki2 = Host.Sound(nape, "se_zangeki2");
        week.se_tDown = Host.Sound(nape, "se_tDown");
        // Haigo's 20-unit trigger, centred at z -11, spans z -21 to -1 and ends where the nape's
        // box begins.
        Trigger(Host.Make("Haigo", new Vector3(0, 1.6f, -11), neck), new Vector3(20, 20, 20)).gameObject.Add<ConTitanHaigo>();
        GameObject head = Host.Make("Head", new Vector3(0, 20, 12), neck);
        head.Add<ConTitanHead>();
        Trigger(head, new Vector3(4, 4, 4));
        head.Add<TitanHeadAE>().se_eat = Host.Sound(head, "se_eat");
        Trigger(Host.Make("HeadTaceEria", new Vector3(0, 20, 20), neck), new Vector3(10, 10, 10)).gameObject.Add<HeadTaceEria>();

        // Only TitanAElong is resized, to the body's 4×4×30; the other zones keep Zone's 4×4×4.
        Zone<ConTitanAElong>(titan, "TitanAElong", new Vector3(0, 0, 20)).size = new Vector3(4, 4, 30);
        Zone<ConTitanAE>(titan, "TitanAE", new Vector3(-16, 0, 20));
        Zone<ConTitanAEmid>(titan, "TitanAEmid", new Vector3(16, 0, 20));
        Zone<ConTitanAEund>(titan, "TitanAEund", new Vector3(-16, 0, 40));
        Zone<ConTitanAEupr>(titan, "TitanAEupr", new Vector3(16, 0, 40));
        // The three face zones share ConTitanAEface and differ only in name and x.
        Zone<ConTitanAEface>(titan, "TitanAEfaceF", new Vector3(0, 12, 40));
        Zone<ConTitanAEface>(titan, "TitanAEfaceL", new Vector3(-16, 12, 40));
        Zone<ConTitanAEface>(titan, "TitanAEfaceR", new Vector3(16, 12, 40));

        foreach (string side in new[] { "L", "R" })
        {
            // L and R mirror in x (-12 and 12); the limbs use x / 6, which puts them at -2 and 2.
            float x = side == "L" ? -12 : 12;
            GameObject hand = Host.Make("Hand" + side, new Vector3(x, 10, 12), titan);
            hand.Add<ConTitanHand>();
            Trigger(hand, new Vector3(3, 3, 3));
            ConTitanHold hold = hand.Add<ConTitanHold>();
            hold.se_hold = Host.Sound(hand, "se_hold");
            hold.se_damage = Host.Sound(hand, "se_damage");
            GameObject foot = Host.Make("Foot" + side, new Vector3(x, -1, 24), titan);
            Trigger(foot, new Vector3(3, 2, 3));
            foot.Add<TitanfootAE>().se_damage = Host.Sound(foot, "se_damage");
            // The soles sit at the root's height y 0 with solid 0.2-thick boxes, and the foot
            // triggers hang below them at y -1.
            GameObject sole = Host.Make("Asimoto" + side, new Vector3(x, 0, 24), titan);
            sole.Add<BoxCollider>().size = new Vector3(3, 0.2f, 3);
            sole.Add<TitanAsimoto>();
            sole.Add<TitanAsimoto2>();
            Limb("Foot" + side + "2", new Vector3(x / 6, 2, 45), titan);
            Limb("Arm" + side + "2", new Vector3(x / 6, 6, 45), titan);
        }
        Host.Make("Skin", Vector3.zero, titan).Add<SkinnedMeshRenderer>();
        Trigger(Host.Make("Wark", new Vector3(0, 12, 50), titan), new Vector3(5, 5, 5)).gameObject.Add<ConTitanWark>();
        return titan;
    }

    /// <summary>
    /// Each call adds a fresh BoxCollider; returning it lets callers reach .gameObject and add the
    /// part script in one line.
    /// </summary>
    static BoxCollider Trigger(GameObject g, Vector3 size)
    {
        BoxCollider box = g.Add<BoxCollider>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    /// <summary>
    /// Every zone is a 4×4×4 trigger child of the root, carrying the script T.
    /// </summary>
    static BoxCollider Zone<T>(GameObject titan, string name, Vector3 at) where T : Component
    {
        BoxCollider zone = Trigger(Host.Make(name, at, titan), new Vector3(4, 4, 4));
        zone.gameObject.Add<T>();
        return zone;
    }

    static void Limb(string name, Vector3 at, GameObject titan)
    {
        GameObject limb = Host.Make(name, at, titan);
        // Limbs go on layer 1 and carry only a 2×2×2 trigger, with no script.
        limb.layer = 1;
        Trigger(limb, new Vector3(2, 2, 2));
    }

    /// <summary>
    /// Scans only untagged objects: Build never tags the root, so a built titan is found, while the
    /// TitanBody child is skipped.
    /// </summary>
    public static ConTitan2[] InScene { get { return GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<ConTitan2>()).Where(t => t != null).ToArray(); } }
}

// The "charaSelect" scene: the main camera with SelectChara, two pages of characters, the page buttons and the three
// summoned SD models.
using UnityEngine;

/// <summary>
/// Builds the character-select level from scratch. It resets the player loop to "charaSelect" and
/// gives a main camera SelectChara with its sound. It then lays out two page groups of character
/// buttons, each with an Animation and a child "body" holding a SkinnedMeshRenderer. Locked reads
/// one of those characters back by name.
/// </summary>
public static class CharaSelectScene
{
    public static readonly string[] Page1 = { "eren", "mikasa", "almin", "veltlt", "liner", "rivai", "ani", "kurisuta", "yumiru", "hanji" };
    public static readonly string[] Page2 = { "almin_lv2", "eren_lv2", "mikasa_lv2", "rivai_lv2", "sd_almin", "sd_eren", "sd_mikasa" };

    public static void Build()
    {
        PlayerLoop.Reset("charaSelect");
        GameObject camera = Host.MainCamera();
        camera.Add<SelectChara>().se_charaSelect = Host.Sound(camera, "se_charaSelect");
        // Page1 and Page2 become the children of "CharaGroup" and "CharaGroup2".
        Page("CharaGroup", Page1);
        Page("CharaGroup2", Page2);
        // Host.Button puts a button on layer 8; these page buttons, like the characters, are moved
        // to layer 0 and keep their BoxCollider.
        Host.Button("ToGroup1", 400, -200).layer = 0;
        Host.Button("ToGroup2", 400, -250).layer = 0;
        foreach (string sd in new[] { "Sd_almin2", "Sd_eren2", "Sd_mikasa2" }) Host.Make(sd, new Vector3(0, 300, 20)).Add<Animation>();
    }

    static void Page(string name, string[] characters)
    {
        GameObject page = Host.Make(name, Vector3.zero);
        for (int i = 0; i < characters.Length; i++)
        {
            // Characters sit 80 apart from x -400, so the tenth entry of Page1 lands at -400 + 9 *
            // 80 = 320.
            GameObject chara = Host.Button(characters[i], -400 + i * 80, 0, page);
            chara.layer = 0;
            chara.Add<Animation>();
            Host.Make("body", chara.transform.position, chara).Add<SkinnedMeshRenderer>();
        }
    }

    public static bool Locked(string name)
    {
        GameObject chara = GameObject.Find(name);
        Color c = ((SkinnedMeshRenderer)chara.GetComponentInChildren(typeof(SkinnedMeshRenderer))).material.color;
        // A character counts as locked only when its body colour is pure black and it has no
        // collider; a black character that still has a collider reads as unlocked.
        return c.r == 0 && c.g == 0 && c.b == 0 && chara.collider == null;
    }
}

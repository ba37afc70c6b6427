// The "edit" scene (the upgrade shop): the main camera with Customize, its texts and its buttons.
using UnityEngine;

/// <summary>
/// Builds the upgrade shop level "edit". The main camera gets Customize and its three sounds. Each
/// of the five parts gets a "Text_" plate tagged "Bile", a "Point_" plate tagged "BileIn", and a
/// "Bt_" button; the buttons sit 60 apart from x -300. Text reads a named TextMesh back.
/// </summary>
public static class ShopScene
{
    static readonly string[] Parts = { "life", "attack", "gas", "blade", "chara" };

    public static Customize Build()
    {
        PlayerLoop.Reset("edit");
        GameObject camera = Host.MainCamera();
        Customize shop = camera.Add<Customize>();
        shop.se_up = Host.Sound(camera, "se_up");
        shop.se_ng = Host.Sound(camera, "se_ng");
        shop.se_menu_touch = Host.Sound(camera, "se_menu_touch");
        Host.Make("Text_point", new Vector3(0, 300, 0), tag: "Bile").Add<TextMesh>();
        for (int i = 0; i < Parts.Length; i++)
        {
            Host.Make("Text_" + Parts[i], new Vector3(0, 300, 0), tag: "Bile").Add<TextMesh>();
            Host.Make("Point_" + Parts[i], new Vector3(0, 300, 0), tag: "BileIn").Add<TextMesh>();
            Host.Button("Bt_" + Parts[i], -300 + i * 60, 100);
        }
        Host.Button("Bt_ok", 300, -200);
        return shop;
    }

    public static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
}

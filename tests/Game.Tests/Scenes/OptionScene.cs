// The "option" scene: the main camera with OptionSetting, two pages of layer-8 buttons with their 3D texts.
using UnityEngine;

/// <summary>
/// Builds the option level. It resets the loop to "option" and gives a main camera OptionSetting
/// and its menu-touch sound. It fills "GUIGroup" and "GUIGroup2" with "Bt_" buttons 50 apart and
/// with "3dText_" objects at y 300 that each carry a Renderer. Red reads back the red channel of a
/// named text's material colour.
/// </summary>
public static class OptionScene
{
    static readonly string[] Page1 = { "easy", "normal", "hard", "BGM_off", "BGM_on", "32_offA", "32_offB", "32_on", "WC_off", "WC_on" };
    /// <summary>
    /// The text names are a list of their own: con1 to con3 and TA_on / TA_off have no matching Bt_
    /// button, and the 32_ buttons have no text.
    /// </summary>
    static readonly string[] Texts1 = { "easy", "normal", "hard", "WC_on", "WC_off", "BGM_on", "BGM_off", "con1", "con2", "con3", "TA_on", "TA_off" };
    static readonly string[] Page2 = { "2", "3", "4", "5", "Effect_on", "Effect_off" };

    public static void Build()
    {
        PlayerLoop.Reset("option");
        GameObject camera = Host.MainCamera();
        camera.Add<OptionSetting>().se_menuTouch = Host.Sound(camera, "se_menuTouch");
        GameObject page1 = Host.Make("GUIGroup", Vector3.zero), page2 = Host.Make("GUIGroup2", Vector3.zero);
        // Ten buttons from x -400 end at -400 + 9 * 50 = 50.
        for (int i = 0; i < Page1.Length; i++) Host.Button("Bt_" + Page1[i], -400 + i * 50, 0, page1);
        Host.Button("TapArea_off", -400, 100, page1);
        Host.Button("TapArea_on", -350, 100, page1);
        for (int i = 0; i < Page2.Length; i++) Host.Button("Bt_" + Page2[i], -400 + i * 50, 0, page2);
        foreach (string t in Texts1) Host.Make("3dText_" + t, new Vector3(0, 300, 0), page1).Add<Renderer>();
        foreach (string t in Page2) Host.Make("3dText_" + t, new Vector3(0, 300, 0), page2).Add<Renderer>();
        // The page and OK buttons are made without a parent, so they sit outside both groups.
        Host.Button("ToGroup1", 300, -200);
        Host.Button("ToGroup2", 350, -200);
        Host.Button("Bt_ok", 400, -200);
    }

    public static float Red(string text) { return GameObject.Find(text).renderer.material.color.r; }
}

// A stage-select page ("selectLv" … "selectLv5"): the main camera with SelectStage, stage plates tagged "Bile"
// named by their number, keyword plates tagged "BileIn", the page buttons and the shop.
using UnityEngine;

public static class StageSelectScene
{
    public static readonly string[] KeyPlates = { "Key_katiku", "Key_an", "Key_nei", "Key_kyogino", "Key_han", "Key_ei", "Key_siseru", "Key_garouno", "Key_jiyuuwo" };

    public static void Build(string level, params int[] stages)
    {
        PlayerLoop.Reset(level);
        GameObject camera = Host.MainCamera();
        SelectStage select = camera.Add<SelectStage>();
        select.se_select = Host.Sound(camera, "se_select");
        select.se_menuTouch = Host.Sound(camera, "se_menuTouch");
        // Plates are named by their stage number and tagged "Bile" in place of Host.Button's
        // untagged state.
        for (int i = 0; i < stages.Length; i++) Host.Button(stages[i].ToString(), -400 + i * 50, 100).tag = "Bile";
        for (int i = 0; i < KeyPlates.Length; i++) Host.Make(KeyPlates[i], new Vector3(-400 + i * 50, 200, 0), tag: "BileIn");
        // GUI_lv1 to GUI_lv6 run from x -350 to -100.
        for (int i = 1; i <= 6; i++) Host.Button("GUI_lv" + i, -400 + i * 50, -100);
        Host.Button("Shop", 300, -200);
    }
}

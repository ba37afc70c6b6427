// The "title" scene as the engine builds it: the main camera with SelectStage, the menu buttons, the Readme
// panel and the chains.
using UnityEngine;

public static class TitleScene
{
    public static SelectStage Build()
    {
        // Starts a fresh loop with "title" as the loaded level; the menu tests expect it to stay
        // so until a button loads another.
        PlayerLoop.Reset("title");
        GameObject camera = Host.MainCamera();
        SelectStage select = camera.Add<SelectStage>();
        select.se_select = Host.Sound(camera, "se_select");
        select.se_menuTouch = Host.Sound(camera, "se_menuTouch");
        Host.Button("Start", 0, 100);
        Host.Button("Option", 0, 50);
        Host.Button("Tutorial", 0, 0);
        Host.Button("Online", 0, -50);
        Host.Button("Koukoku", 0, -100);
        GameObject readme = Host.Make("Readme", new Vector3(200, 0, 5));
        Host.Button("Readme_OK", 200, 0, readme);
        // Three chains tagged "Bile": the menu tests count three after a miss and none once Start
        // has broken them.
        for (int i = 0; i < 3; i++) Host.Make("chain", new Vector3(-200, i * 50, 5), tag: "Bile");
        return select;
    }
}

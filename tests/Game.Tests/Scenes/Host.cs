// The host's part that every scene shares: adding components, layer-8 buttons in front of the camera, touches.
using UnityEngine;

public static class Host
{
    /// <summary>
    /// AddComponent returns a Component, so it is cast to the type asked for.
    /// </summary>
    public static T Add<T>(this GameObject g) where T : Component { return (T)g.AddComponent(typeof(T)); }

    public static GameObject Make(string name, Vector3 position, GameObject parent = null, string tag = null)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        // Set after parenting, this is the world position, whatever the parent's place.
        g.transform.position = position;
        if (tag != null) g.tag = tag;
        return g;
    }

    // A layer-8 button, hit by a touch at its (x, y) through a camera at z -10 looking down +z.
    public static GameObject Button(string name, float x, float y, GameObject parent = null)
    {
        GameObject g = Make(name, new Vector3(x, y, 0), parent);
        g.layer = 8;
        // The 40 × 20 box is centred on (x, y), so a touch within 20 of x and 10 of y hits it.
        g.Add<BoxCollider>().size = new Vector3(40, 20, 1);
        return g;
    }

    public static GameObject MainCamera(string name = "Main Camera")
    {
        GameObject g = Make(name, new Vector3(0, 0, -10), tag: "MainCamera");
        g.Add<Camera>();
        return g;
    }

    // A script's sound effect: an AudioSource on an object of its own, under the object that holds the script.
    public static AudioSource Sound(GameObject holder, string name) { return Sound(Make(name, holder.transform.position, holder)); }

    // An object whose own audio is its sound (the music).
    public static AudioSource Sound(GameObject g)
    {
        AudioSource a = g.Add<AudioSource>();
        a.clip = new AudioClip();
        return a;
    }

    public static void Touch(Vector3 at, TouchPhase phase = TouchPhase.Began)
    {
        // This replaces every touch with this one. The mouse position is set too, for scripts that
        // read the mouse.
        Input.touches = new[] { new Touch { position = at, phase = phase } };
        Input.mousePosition = at;
    }

    // A touch on a button in front of the main camera.
    public static void Touch(GameObject button, TouchPhase phase = TouchPhase.Began)
    {
        // The position is made relative to the main camera. A stick at GuiOrigin + (100, 100) seen
        // from GuiOrigin + (0, 0, -10) gives (100, 100, 10).
        Touch(button.transform.position - Camera.main.transform.position, phase);
    }

    // The finger lifted long enough for the scripts' touch loops to see it.
    public static void Release()
    {
        Input.touches = new Touch[0];
        // Runs 0.1 s so the loops see a frame with no touches.
        PlayerLoop.Run(0.1f);
    }

    // Runs frames until another level is loaded or the time is up; gives the level.
    public static string RunUntilLevel(float seconds)
    {
        string level = Application.loadedLevelName;
        // Each pass adds the last frame's Time.deltaTime. If time runs out, the starting level's
        // name is returned.
        for (float t = 0; t < seconds && Application.loadedLevelName == level; t += Time.deltaTime) PlayerLoop.Frame();
        return Application.loadedLevelName;
    }
}

// The start: the engine's part for the game's first scene, "title". Touches the button named on the command
// line, runs the player loop until the game loads another level (or 5 s of game time pass), prints the result.
using UnityEngine;

string buttonName = args.Length > 0 ? args[0] : "Start";
TitleScene.Build();
GameObject button = GameObject.Find(buttonName);
Vector3 touchAt = button != null && button.layer == 8 ? button.transform.position : new Vector3(-900, -900, 0);
PlayerLoop.Frame();
Host.Touch(touchAt);
string level = Host.RunUntilLevel(5);
System.Console.WriteLine(level != "title" ? "title -> " + level : "title: no level was loaded (" + buttonName + ")");

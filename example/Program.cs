// The host's part of the engine: opens a scene, then reads one command a line from standard input
// (press <key>, axis <name> <value>, click <name>, wait <seconds>) and prints the screen after each wait.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

Scenes.Register();
Host.Open(args.Length > 0 ? args[0] : "menu");
Console.Write(Host.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string rest = words.Length > 1 ? words[1].Trim() : "";
    int cut = rest.LastIndexOf(' ');
    if (words[0] == "press" && rest != "")
        Host.Press(rest);
    else if (words[0] == "axis" && cut > 0 && float.TryParse(rest[(cut + 1)..], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
        Host.SetAxis(rest[..cut], value);
    else if (words[0] == "click" && GameObject.Find(rest)?.GetComponent<Button>() is Button button)
        button.onClick.Invoke();
    else if (words[0] == "wait" && float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        Host.Wait(seconds);
        Console.Write(Host.Screen());
    }
    else if (words[0] != "")
        Console.WriteLine($"unknown command, skipped: {line}");
}

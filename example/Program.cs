// The example host: registers the game's scenes, loads "Menu" and runs the player loop on typed
// input, one command a line (see the README). It prints what the game prints and logs.
using System;
using System.Globalization;
using UnityEngine;

// SCREEN_SIZE is read as WIDTHxHEIGHT: the default "640x960" sets width 640 and height 960. A
// value without an x, or with parts that are not integers, makes the indexing or int.Parse throw
// before any scene exists.
string[] screen = (Environment.GetEnvironmentVariable("SCREEN_SIZE") ?? "640x960").Split('x');
Screen.width = int.Parse(screen[0]);
Screen.height = int.Parse(screen[1]);
// The scenes must be registered before LoadScene looks up "Menu". The single Frame after it lets
// the menu start up before the first command is read.
Scenes.Register();
PlayerLoop.LoadScene("Menu");
PlayerLoop.Frame();
string line;
// The loop stops at the end of input or as soon as the game asks to quit, which is checked before
// each new line is read.
while (!PlayerLoop.quitRequested && (line = Console.ReadLine()) != null)
{
  string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
  if (words.Length == 0) continue;
  Console.WriteLine("> " + line.Trim());
  switch (words[0])
  {
    case "down": case "move": case "up": case "tap":
      // Three or more words read as verb X Y in screen pixels. With fewer, everything after the
      // verb is joined into an object name, so "tap BoyButton" goes through ScreenPointOf, and
      // "tap 3" looks for an object named "3".
      Vector3 at = words.Length >= 3 ? new Vector3(Number(words[1]), Number(words[2])) : ScreenPointOf(string.Join(" ", words.Skip(1)));
      // A tap is a down, one frame, then an up and a closing frame, so the press and the release
      // reach the game in separate frames.
      if (words[0] == "down" || words[0] == "tap") PlayerLoop.PointerDown(at.x, at.y);
      if (words[0] == "move") PlayerLoop.PointerMove(at.x, at.y);
      if (words[0] == "tap") PlayerLoop.Frame();
      if (words[0] == "up" || words[0] == "tap") PlayerLoop.PointerUp(at.x, at.y);
      PlayerLoop.Frame();
      break;
    case "key":
      PlayerLoop.PressKey(words[1]);
      PlayerLoop.Frame();
      break;
    case "wait":
      // wait hands its seconds to PlayerLoop.Run and renders no extra frame of its own.
      PlayerLoop.Run(Number(words[1]));
      break;
    case "press":
      if (!MobileNativeMessage.PressButton()) Console.WriteLine("no popup is open");
      PlayerLoop.Frame();
      break;
    case "show":
      Console.Write(PlayerLoop.Dump());
      if (MNP.preloader != null) Console.WriteLine("  popup preloader " + MNP.preloader);
      foreach (MobileNativeMessage m in MobileNativeMessage.open) Console.WriteLine("  popup " + m.title + ": " + m.message + " [" + m.button + "]");
      break;
    case "quit":
      return;
    default:
      Console.WriteLine("commands: down|move|up|tap X Y | down|move|up|tap NAME | key NAME | wait SECONDS | press | show | quit");
      break;
  }
}

// The invariant culture makes "0.5" parse the same way under every locale.
static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

/// <summary>The screen pixel over the named active object.</summary>
static Vector3 ScreenPointOf(string name)
{
  // A missing name prints a note and falls back to world (0,0,0), so the command still sends a
  // pointer event.
  GameObject target = GameObject.Find(name);
  if (target == null) Console.WriteLine("no object " + name);
  return Scenes.ScreenPoint(target == null ? Vector3.zero : target.transform.position);
}

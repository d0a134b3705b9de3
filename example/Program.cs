// The start: does Unity's part, so the game runs here. It loads Initialize, then reads commands from standard input,
// one a line, and after each prints what a player would see. See README.md for the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
  public static void Main(string[] args)
  {
    var i = Array.IndexOf(args, "--prefs");
    var prefs = i >= 0 && i + 1 < args.Length ? args[i + 1] : "PlayerPrefs.txt";
    PlayerPrefs.Load(prefs);
    Console.WriteLine(Start(args.Contains("--debug")));
    string line;
    while ((line = Console.ReadLine()) != null)
    {
      if (line.Trim().Length == 0) continue;
      Console.WriteLine("> " + line);
      Console.WriteLine(Do(line));
    }
    PlayerPrefs.Save(prefs);
  }

  /// <summary>Registers the levels, loads Initialize and runs until Main has started.</summary>
  public static string Start(bool debug)
  {
    Levels.Register(debug);
    Application.LoadLevel("Initialize");
    Player.Run(0.1f);
    return Screen();
  }

  public static string Do(string command)
  {
    var words = command.Trim().Split(' ');
    var argument = words.Length > 1 ? words[1] : string.Empty;
    var level = Player.Level;
    if (words[0] == "click")
    {
      var target = GameObject.Find(argument);
      if (target == null) return "no " + argument + " is shown";
      var item = target.GetComponent<tk2dUIItem>();
      if (item != null) item.SimulateClick();
      else target.SendMessage("OnMouseDown");
      Player.Frame();
    }
    else if (command == "pad connect" || command == "pad disconnect")
    {
      Input.JoystickNames = words[1] == "connect" ? new[] { "Pad" } : new string[0];
      Player.Frame();
    }
    else if (command == "pad left" || command == "pad right" || command == "pad a")
    {
      if (argument == "a") Input.Keys.Add(KeyCode.JoystickButton0);
      else Input.Axes["Horizontal"] = argument == "left" ? -1 : 1;
      Player.Frame();
      Input.Keys.Clear();
      Input.Axes.Clear();
      Player.Frame();
    }
    else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
    {
      Player.Run(seconds);
    }
    else
    {
      return "unknown command: " + command;
    }
    // A level loads at the end of a frame; its objects start on the next one.
    if (Player.Level != level) Player.Frame();
    return Screen();
  }

  /// <summary>The level, each shown text by its object's name, the toggles that are on, the reel window once the reels stand, and which panel, card faces, lit paylines and pad highlight show.</summary>
  public static string Screen()
  {
    var lines = new List<string> { "level: " + Player.Level };
    var shown = Player.Objects.Where(o => o.activeInHierarchy).ToList();
    foreach (var o in shown)
    {
      var text = o.GetComponent<tk2dTextMesh>();
      if (text != null) lines.Add(o.name + ": " + text.text);
      var toggle = o.GetComponent<tk2dUIToggleButton>();
      if (toggle != null && toggle.IsOn) lines.Add(o.name + ": on");
      if (o.GetComponent<Card>() != null) lines.Add(o.name + ": " + (Card.CardEnum)o.GetComponent<tk2dSpriteAnimator>().Frame);
      if (o.name.StartsWith("Credits") && text == null) lines.Add("ExtraCreditsPanel: " + o.name);
      if (o.name.StartsWith("Highlight")) lines.Add("pad: " + o.name.Substring("Highlight".Length));
      if (o.name.StartsWith("Coconut")) lines.Add(o.name + " falls");
      if (o.GetComponent<WinPanel>() != null && o.GetComponent<tk2dSpriteAnimator>().Clip == "Win") lines.Add("WinPanel: Win");
    }
    var paylines = shown.Where(o => o.name.StartsWith("Line") && o.GetComponent<tk2dSprite>() != null)
      .Select(o => o.name.Substring(4) + (o.GetComponent<tk2dSprite>().color.a == 1 ? "*" : ""));
    if (paylines.Any()) lines.Add("paylines: " + string.Join(" ", paylines));
    var reel = GameObject.Find("Reel");
    var slots = reel == null ? new Slot[0] : reel.GetComponent<Reel>().Slots;
    if (slots.Any() && slots.All(s => s.SpinState == SpinState.Stoped))
    {
      var icons = slots.Select(s => s.GetVisibleSlotIcons()).ToList();
      for (var row = 0; row < 3; row++) lines.Add("reels: " + string.Join(" ", icons.Select(s => s[row].IconType)));
    }
    return string.Join(Environment.NewLine, lines);
  }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game through the start's own commands and reads the screen it prints.</summary>
public static class Game
{
  /// <summary>What the ad service said since the last Reset.</summary>
  public static StringWriter Ads { get; private set; }

  /// <summary>Forgets the saved values and the pad; a test may then save values before it starts the game.</summary>
  public static void Reset()
  {
    PlayerPrefs.DeleteAll();
    Input.JoystickNames = new string[0];
    UnityEngine.Random.InitState(1);
    Console.SetOut(Ads = new StringWriter());
  }

  public static string[] Start(bool debug = false)
  {
    return Program.Start(debug).Split(Environment.NewLine);
  }

  public static string[] Do(string command)
  {
    return Program.Do(command).Split(Environment.NewLine);
  }

  /// <summary>Starts the game, then loads the level straight away, as Main does when it hands on.</summary>
  public static string[] Load(string level)
  {
    Program.Start(false);
    Application.LoadLevel(level);
    return Do("wait 0.1");
  }

  /// <summary>Spins and, while the reels turn, gives every icon of slot i the type types[i]; returns the screen once the reels stand.</summary>
  public static string[] Spin(params int[] types)
  {
    var screen = Do("click SpinButton");
    var slots = GameObject.Find("Reel").GetComponent<Reel>().Slots;
    for (var i = 0; i < types.Length; i++)
    {
      foreach (var icon in slots[i].Icons) icon.IconType = types[i];
    }
    for (var t = 0; t < 60 && !screen.Any(l => l.StartsWith("reels")); t++) screen = Do("wait 0.2");
    return screen;
  }
}

// Does Unity's part for the scenes: each level's builder creates the objects that the scripts use and sets their
// public fields, as the scene would. Art and sound are blank placeholders; object names are what a player types.
using System.Linq;
using UnityEngine;

public static class Levels
{
  /// <summary>
  /// One empty clip fills every clip field in every level; the stub AudioSource's PlayOneShot only
  /// records the call and ignores which clip it gets.
  /// </summary>
  private static readonly AudioClip Clip = new AudioClip();

  public static void Register(bool debug)
  {
    // Each builder is keyed by level name; Application.LoadLevel with that name makes Player run
    // it when the level loads. Initialize gets only the debug flag.
    Player.Register("Initialize", () => Add<Initialize>("Initialize").IsDebug = debug);
    Player.Register("Main", MainScene);
    Player.Register("Bonus1", Bonus1Scene);
    Player.Register("Bonus2", Bonus2Scene);
  }

  /// <summary>
  /// Creates a named object and adds one component of type T. The GameObject constructor enters the
  /// object into Player.Objects, which is what GameObject.Find and the screen search.
  /// </summary>
  private static T Add<T>(string name, Component parent = null, float x = 0, float y = 0) where T : Component, new()
  {
    var gameObject = new GameObject(name);
    // The parent is set before localPosition, so (x, y) is relative to it: Slot3, for example,
    // sits at x 4.5 inside Reel.
    gameObject.transform.parent = parent == null ? null : parent.transform;
    gameObject.transform.localPosition = new Vector3(x, y, 0);
    return gameObject.AddComponent<T>();
  }

  /// <summary>
  /// The tk2dSpriteAnimator is added first and T goes on the same object, because SlotIcon and
  /// WinPanel fetch the animator with GetComponent.
  /// </summary>
  private static T Animated<T>(string name, Component parent = null, float x = 0, float y = 0) where T : Component, new()
  {
    return Add<tk2dSpriteAnimator>(name, parent, x, y).gameObject.AddComponent<T>();
  }

  /// <summary>
  /// The sprite starts inactive, so GameObject.Find and the screen skip it until something calls
  /// SetActive(true).
  /// </summary>
  private static GameObject Hidden(string name, Component parent)
  {
    var gameObject = Add<tk2dSprite>(name, parent).gameObject;
    gameObject.SetActive(false);
    return gameObject;
  }

  /// <summary>
  /// One root sprite per name, each named Highlight plus that name, returned in the order given.
  /// The screen prints an active one as "pad: " plus the name.
  /// </summary>
  private static tk2dSprite[] Highlights(params string[] names)
  {
    return names.Select(n => Add<tk2dSprite>("Highlight" + n)).ToArray();
  }

  /// <summary>
  /// tk2dUIToggleButton needs a tk2dUIItem on its own object, because its Awake subscribes to that
  /// item's OnClick.
  /// </summary>
  private static tk2dUIToggleButton Toggle(string name)
  {
    return Add<tk2dUIItem>(name).gameObject.AddComponent<tk2dUIToggleButton>();
  }

  private static void MainScene()
  {
    var sound = Add<AudioSource>("Sound");
    // Each makes itself inactive in its Start, before GameManager's Start activates the saved one.
    var linesNumber = new[] { 1, 3, 5, 7, 9 }.Select(n => Animated<LinesNumber>("Lines" + n)).ToArray();
    for (var i = 0; i < linesNumber.Length; i++) linesNumber[i].Line = 2 * i + 1;

    var panel = Add<ExtraCreditsPanel>("ExtraCreditsPanel");
    panel.Credits10 = Add<tk2dSprite>("Credits10", panel);
    panel.Credits100 = Add<tk2dSprite>("Credits100", panel);
    panel.Credits250 = Add<tk2dSprite>("Credits250", panel);
    panel.CloseButton = Add<tk2dUIItem>("CloseButton", panel);
    // activeInHierarchy follows the parent, so while the panel is off its four children cannot be
    // found or clicked either.
    panel.gameObject.SetActive(false);

    var reel = Add<Reel>("Reel");
    reel.SpinnSound = sound;
    // Five slots under Reel, at x 1.5, 3, 4.5, 6 and 7.5.
    reel.Slots = Enumerable.Range(1, 5).Select(i =>
    {
      var slot = Add<Slot>("Slot" + i, reel, i * 1.5f);
      slot.SlotStartSound = sound;
      slot.SlotStopSound = sound;
      // Rows 0 to 4 sit at y 2.2, 1.1, 0, -1.1 and -2.2, which is the 1.1 spacing that
      // SlotIcon.StopSpin snaps to.
      slot.Icons = Enumerable.Range(0, 5).Select(row => Animated<SlotIcon>("Icon" + i, slot, 0, 2.2f - 1.1f * row)).ToArray();
      // Row 0, the icon at y 2.2, is the top one.
      slot.Icons[0].First = true;
      return slot;
    }).ToArray();

    var game = Add<GameManager>("GameManager");
    game.SpinButton = Add<tk2dUIItem>("SpinButton");
    game.LinesButton = Add<tk2dUIItem>("LinesButton");
    game.BetOneButton = Add<tk2dUIItem>("BetOneButton");
    game.BetMaxButton = Add<tk2dUIItem>("BetMaxButton");
    game.ExtraCreditsButton = Add<tk2dUIItem>("ExtraCreditsButton");
    game.DoubleButton = Toggle("DoubleButton");
    game.AutoSpinButton = Toggle("AutoSpinButton");
    game.LinesNumber = linesNumber;
    game.Reel = reel;
    game.WinPanel = Animated<WinPanel>("WinPanel");
    game.Lines = Enumerable.Range(1, 9).Select(i => Add<tk2dSprite>("Line" + i)).ToArray();
    // color is a field, so this sets the alpha in place. The screen stars a payline only when its
    // alpha is exactly 1.
    foreach (var line in game.Lines) line.color.a = 0.3130f;
    game.BetPerLineText = Add<tk2dTextMesh>("BetPerLineText");
    game.TotalBetText = Add<tk2dTextMesh>("TotalBetText");
    game.CreditsText = Add<tk2dTextMesh>("CreditsText");
    game.WinText = Add<tk2dTextMesh>("WinText");
    game.ExtraCreditsPanel = panel;
    game.WinSound = sound;
    game.CreditsSound = sound;
    game.CreditsClip = Clip;

    // In every scene the pad controls share their object with a PadController.
    var controls = Add<PadController>("GamePad").gameObject.AddComponent<MainGameGamePadControls>();
    // The highlights are created in this order, one for each button the pad can reach, CloseButton
    // included.
    controls.GamePadButtons = Highlights("SpinButton", "DoubleButton", "BetMaxButton", "BetOneButton", "LinesButton",
      "AutoSpinButton", "ExtraCreditsButton", "CloseButton");
    controls.ExtraCreditsPanel = panel;
    controls.GameManager = game;
  }

  private static void Bonus1Scene()
  {
    var sound = Add<AudioSource>("Sound");
    var manager = Add<Bonus1Manager>("Bonus1Manager");
    manager.Lianes = Enumerable.Range(1, 3).Select(i =>
    {
      // The three vines stand at x 3, 6 and 9 under the manager. Each one holds an animated Lian
      // and hidden coconut, leaves and prize.
      var vine = Add<BonusLian>("Vine" + i, manager, i * 3);
      vine.Lian = Animated<Lian>("Lian" + i, vine);
      vine.Coconut = Hidden("Coconut" + i, vine);
      vine.Leaves = Hidden("Leaves" + i, vine);
      // The prize object carries both a text mesh and BonusCredits. Once it is active, the screen
      // prints it as, for example, "Prize2: 250".
      vine.BonusCredits = Add<tk2dTextMesh>("Prize" + i, vine).gameObject.AddComponent<BonusCredits>();
      vine.BonusCredits.gameObject.SetActive(false);
      vine.AudioSource = sound;
      vine.LianaTouchClip = Clip;
      vine.CoconutClip = Clip;
      vine.WinClip = Clip;
      return vine;
    }).ToArray();

    var controls = Add<PadController>("GamePad").gameObject.AddComponent<Bonus1GamePadControls>();
    controls.GamePadButtons = Highlights("Vine1", "Vine2", "Vine3");
    // The pad controls and the manager hold the same array of vines.
    controls.Lians = manager.Lianes;
  }

  private static void Bonus2Scene()
  {
    var manager = Add<Bonus2Manager>("Bonus2Manager");
    // The casino card sits at the manager's origin, and the four cards sit at x 2, 4, 6 and 8.
    manager.Casino = Animated<Card>("Casino", manager);
    manager.Cards = Enumerable.Range(1, 4).Select(i => Animated<Card>("Card" + i, manager, i * 2)).ToArray();
    // Every card, the casino included, points back to the manager.
    manager.Casino.Bonus2Manager = manager;
    foreach (var card in manager.Cards) card.Bonus2Manager = manager;
    manager.TakeWinButton = Add<tk2dUIItem>("TakeWinButton");
    manager.CheatButton = Add<tk2dUIItem>("CheatButton");
    manager.CreditsText = Add<tk2dTextMesh>("CreditsText");
    manager.WinPanel = Animated<WinPanel>("WinPanel");
    manager.AudioSource = Add<AudioSource>("Sound");
    manager.CreditsClip = Clip;
    manager.WinClip = Clip;
    manager.CardClip = Clip;
    manager.LostClip = Clip;

    var controls = Add<PadController>("GamePad").gameObject.AddComponent<Bonus2GamePadControls>();
    // The four cards come first, then the two buttons.
    controls.GamePadButtons = Highlights("Card1", "Card2", "Card3", "Card4", "CheatButton", "TakeWinButton");
    controls.Cards = manager.Cards;
    controls.Bonus2Manager = manager;
  }
}

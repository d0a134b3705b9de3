/*
 * Gamepad navigation for the card bonus: LEFT and RIGHT cycle one visible highlight through
 * GamePadButtons with wraparound, and BUTA presses whatever the highlighted slot maps to. The
 * highlight appears when a pad connects and hides when the last one disconnects, checked each
 * frame in Update.
 */
using UnityEngine;

public class Bonus2GamePadControls : MonoBehaviour
{
  public tk2dSprite[] GamePadButtons;
  public Card[]       Cards;
  public Bonus2Manager Bonus2Manager;

  private PadController _pad;
  private bool          _gamePadActive;
  /// <summary>
  /// Current highlight slot; slots 0 to 3 map to Cards, 4 to the cheat button and 5 to the take-win
  /// button.
  /// </summary>
  private int           _index;

  #region Unity's functions
  void Start()
  {
    _pad = GetComponent<PadController>();

    foreach (var button in GamePadButtons)
    {
      button.gameObject.SetActive(false);
    }

    if (_pad.PadCount() >= 1)
    {
      GamePadButtons[0].gameObject.SetActive(true);
      _index = 0;
    }
  }

  void Update()
  {
    var newActive = _pad.PadCount() > 0;
    // The flag starts false, so the first frame with a pad connected shows button 0 again even
    // though Start already did.
    if (newActive != _gamePadActive)
    {
      if (newActive)
      {
        GamePadButtons[0].gameObject.SetActive(true);
        _index = 0;
      }
      else
      {
        GamePadButtons[_index].gameObject.SetActive(false);
      }
      _gamePadActive = newActive;
    }

    if (!_gamePadActive)
    {
      return;
    }

    if (_pad.isPressed(ControllerButtons.RIGHT))
    {
      GamePadButtons[_index].gameObject.SetActive(false);
      _index++;
      if (_index >= GamePadButtons.Length)
      {
        _index = 0;
      }
      GamePadButtons[_index].gameObject.SetActive(true);
    }
    if (_pad.isPressed(ControllerButtons.LEFT))
    {
      GamePadButtons[_index].gameObject.SetActive(false);
      _index--;
      if (_index < 0)
      {
        _index = GamePadButtons.Length - 1;
      }
      GamePadButtons[_index].gameObject.SetActive(true);
    }

    if (_pad.isPressed(ControllerButtons.BUTA))
    {
      // Any slot above 5 presses nothing, so extra highlight sprites would be inert.
      if (_index >= 0 && _index <= 3)
      {
        Cards[_index].SimulateClick();
      }
      else if (_index == 4)
      {
        Bonus2Manager.CheatButton.SimulateClick();
      }
      else if (_index == 5)
      {
        Bonus2Manager.TakeWinButton.SimulateClick();
      }

    }
  }
  #endregion
}

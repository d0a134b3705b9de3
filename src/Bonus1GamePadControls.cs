/*
 * Drives liana selection from a gamepad: one highlight sprite per liana is shown at a time, LEFT
 * and RIGHT move it with wraparound, and BUTA clicks the liana at the same index. Update polls the
 * pad each frame and shows or hides the highlight as pads connect or disconnect.
 */
using UnityEngine;

public class Bonus1GamePadControls : MonoBehaviour
{
  public tk2dSprite[] GamePadButtons;
  public BonusLian[] Lians;

  private PadController _pad;
  private bool          _gamePadActive;
  /// <summary>
  /// Shared index into both GamePadButtons and Lians, so Lians needs at least as many entries.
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
      // Wraps past the end: with 3 buttons, RIGHT from index 2 returns to 0.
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
      Lians[_index].SimulateClick();
    }
  }
  #endregion
}

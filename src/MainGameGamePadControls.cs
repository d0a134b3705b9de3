/*
 * Lets a gamepad move a highlight over the main screen's buttons and press the highlighted one.
 * GamePadButtons holds one highlight sprite per button, and only the sprite at _index is shown
 * while a pad is connected. Each frame, Update tracks the pad connection, moves the cursor with
 * LEFT and RIGHT, and on BUTA triggers the matching GameManager or ExtraCreditsPanel control. The
 * last slot, the panel's close button, can only be reached while that panel is active in the
 * hierarchy.
 */
using UnityEngine;

public class MainGameGamePadControls : MonoBehaviour
{
    public tk2dSprite[] GamePadButtons;
    public ExtraCreditsPanel ExtraCreditsPanel;

    public GameManager GameManager;

    private PadController _pad;

    /// <summary>
    /// Cursor into GamePadButtons; it also picks the action that BUTA performs.
    /// </summary>
    private int _index;
    private bool _gamePadActive = false;

    // Use this for initialization
    void Start()
    {
        _pad = GetComponent<PadController>();

        foreach (var gamePadButton in GamePadButtons)
        {
            gamePadButton.gameObject.SetActive(false);
        }

        if (_pad.PadCount() >= 1)
        {
            GamePadButtons[0].gameObject.SetActive(true);
            _index = 0;
        }
    }
	
    // Update is called once per frame
    void Update()
    {
        var gamePadActive = _pad.PadCount() > 0;
        // Acts only when the connection changes: connecting resets the cursor to 0, and
        // disconnecting hides the current highlight.
        if (gamePadActive != _gamePadActive)
        {
            if (gamePadActive)
            {
                GamePadButtons[0].gameObject.SetActive(true);
                _index = 0;
            }
            else
            {
                GamePadButtons[_index].gameObject.SetActive(false);
            }

            _gamePadActive = gamePadActive;
        }

        if (!_gamePadActive)
        {
            return;
        }

        if (_pad.isPressed(ControllerButtons.LEFT))
        {
            GamePadButtons[_index].gameObject.SetActive(false);
            // LEFT moves the cursor forward. From the second-to-last slot it goes on to the
            // close-button slot only while ExtraCreditsPanel is shown, and otherwise wraps to 0;
            // with 8 buttons and the panel hidden, 6 goes to 0.
            if (_index == GamePadButtons.Length - 2)
            {
                if (ExtraCreditsPanel.gameObject.activeInHierarchy)
                {
                    _index++;
                }
                else
                {
                    _index = 0;
                }
            }
            else if (_index == GamePadButtons.Length - 1)
            {
                _index = 0;
            }
            else
            {
                _index++;
            }
            GamePadButtons[_index].gameObject.SetActive(true);
        }

        if (_pad.isPressed(ControllerButtons.RIGHT))
        {
            GamePadButtons[_index].gameObject.SetActive(false);
            // RIGHT moves the cursor backward and wraps past 0 to the last slot, or to the
            // second-to-last slot when the panel is hidden; with 8 buttons and the panel hidden, 0
            // goes to 6.
            _index--;
            if (_index < 0)
            {
                if (ExtraCreditsPanel.gameObject.activeInHierarchy)
                {
                    _index = GamePadButtons.Length - 1;
                }
                else
                {
                    _index = GamePadButtons.Length - 2;
                }
            }
            GamePadButtons[_index].gameObject.SetActive(true);
        }

        // Indices map to the button order in GamePadButtons. Double is clicked, so it stays locked
        // during a spin as GameManager disables it; Auto flips IsOn directly.
        if (_pad.isPressed(ControllerButtons.BUTA))
        {
            if (_index == 0)
            {
                GameManager.SpinButton.SimulateClick();
            }
            if (_index == 1)
            {
                GameManager.DoubleButton.GetComponent<tk2dUIItem>().SimulateClick();
            }
            if (_index == 2)
            {
                GameManager.BetMaxButton.SimulateClick();
            }
            if (_index == 3)
            {
                GameManager.BetOneButton.SimulateClick();
            }
            if (_index == 4)
            {
                GameManager.LinesButton.SimulateClick();
            }
            if (_index == 5)
            {
                GameManager.AutoSpinButton.IsOn = !GameManager.AutoSpinButton.IsOn;
            }
            if (_index == 6)
            {
                GameManager.ExtraCreditsButton.SimulateClick();
            }
            if (_index == 7)
            {
                ExtraCreditsPanel.CloseButton.SimulateClick();
            }
        }
    }
}

using System.Linq;
using UnityEngine;

/// <summary>
/// Reads the pad into a ControllerPacket each frame and keeps the last one, so a held button is
/// pressed once.
/// </summary>
public class PadController : MonoBehaviour
{
    private ControllerPacket _last = new ControllerPacket();
    private ControllerPacket _current = new ControllerPacket();

    // Update is called once per frame
    void Update()
    {
        _last = _current.Copy();
        _current.leftStickX = Input.GetAxisRaw("Horizontal");
        _current.left = _current.leftStickX < -0.5f;
        _current.right = _current.leftStickX > 0.5f;
        _current.butA = Input.GetKey(KeyCode.JoystickButton0);
    }

    /// <summary>
    /// Unity names an unplugged pad with an empty string.
    /// </summary>
    public int PadCount()
    {
        return Input.GetJoystickNames().Count(n => !string.IsNullOrEmpty(n));
    }

    /// <summary>
    /// True only on the frame the button goes down.
    /// </summary>
    public bool isPressed(ControllerButtons button)
    {
        switch (button)
        {
            case ControllerButtons.LEFT:
                return _current.left && !_last.left;
            case ControllerButtons.RIGHT:
                return _current.right && !_last.right;
            default:
                return _current.butA && !_last.butA;
        }
    }
}

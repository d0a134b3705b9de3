/// <summary>
/// Names the three pad inputs that PadController.isPressed reports: stick left, stick right and
/// button A.
/// </summary>
public enum ControllerButtons
{
    LEFT,
    RIGHT,
    BUTA
}

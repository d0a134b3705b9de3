/// <summary>
/// Lists a slot icon's spin phases. Stoped is first, so it is the default value.
/// </summary>
public enum SpinState
{
    Stoped,
    Starting,
    Started,
    Stoping
}

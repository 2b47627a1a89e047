/// <summary>
/// Life state of a UI screen (BaseUI.State).
/// </summary>
public enum EnumObjectState
{
    None,
    Initial,
    Loading,
    Ready,
    Disable,
    Closing,
}

public delegate void StateChangedObject(object sender, EnumObjectState newState, EnumObjectState oldState);

/// <summary>
/// Kind of pointer event GuideMask is passing on.
/// </summary>
public enum GAME_EVENT_TYPE
{
    Drag,
    Submit,
    Click,
}

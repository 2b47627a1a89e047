/// <summary>
/// Declares an empty class; its constructor does nothing and it holds no state.
/// </summary>
public class SendMsgServer
{
	public SendMsgServer ()
	{

	}
}

/// <summary>
/// Builds a message tagged Headcode.BUY_REQUEST that carries data, with ShowLoadUI set to 1.
/// </summary>
public class BuyRequest : ClientRequest
{
	public BuyRequest (string data)
	{
		headCode = Headcode.BUY_REQUEST;
		messageContent = data;
		ShowLoadUI = 1;
	}
}

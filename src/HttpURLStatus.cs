/// <summary>
/// Whether the operating server chosen in GameMain (EnumOperatingServer.NetEase) is used.
/// </summary>
public static class HttpURLStatus
{
    private static bool isNetEaseUrl;

    public static void SetNetEaseUrlStatus(bool status)
    {
        isNetEaseUrl = status;
    }

    public static bool GetZenvaLorUrlStatus()
    {
        return isNetEaseUrl;
    }
}

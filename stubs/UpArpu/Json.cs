// Stand-in for the MiniJSON bundled with the UpArpu/TopOn SDK (UpArpuAds.ThirdParty.MiniJSON), on System.Text.Json.
using System.Text.Json;

namespace UpArpuAds.ThirdParty.MiniJSON
{
    public static class Json
    {
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }
    }
}

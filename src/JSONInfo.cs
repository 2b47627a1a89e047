using System.Text.Json.Nodes;

/// <summary>
/// A JSON file: text is the loaded text, data the parsed JSON.
/// </summary>
public class JSONInfo : ResourceInfo
{
    public string text;
    public JsonNode data;

    public JSONInfo(string id, string name, int priority, string url) : base(id, url)
    {
    }
}

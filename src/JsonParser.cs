using LitJson;

/// <summary>
/// Reads the rank server's JSON replies.
/// </summary>
public static class JsonParser
{
    public static T ToObject<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }
}

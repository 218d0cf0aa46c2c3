using System;
using System.Text.Json;

public static class JSON
{
    //Null when the text is not JSON of that type
    public static object Deserialize(Type type, string text)
    {
        try
        {
            return JsonSerializer.Deserialize(text, type);
        }
        catch (JsonException)
        {
            return null;
        }
    }
}

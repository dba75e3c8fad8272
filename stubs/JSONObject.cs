// Stand-in for the JSONObject script (outside code no registry serves): a small reader handing on to System.Text.Json.
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement value;   // default (Undefined) stands for JSON null and for text that does not parse

    JSONObject(JsonElement element) { value = element; }

    public JSONObject(string str)
    {
        if (string.IsNullOrWhiteSpace(str)) return;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(str))
                value = doc.RootElement.Clone();
        }
        catch (JsonException) { value = default(JsonElement); }
    }

    public bool HasField(string name)
    {
        JsonElement field;
        return value.ValueKind == JsonValueKind.Object && value.TryGetProperty(name, out field);
    }

    /// <summary>The field's value, or null when this is not an object or has no such field.</summary>
    public JSONObject GetField(string name)
    {
        JsonElement field;
        if (value.ValueKind == JsonValueKind.Object && value.TryGetProperty(name, out field)) return new JSONObject(field);
        return null;
    }

    /// <summary>The value's JSON text as it was written: a string keeps its quotes (and escapes), null prints null.</summary>
    public override string ToString()
    {
        return value.ValueKind == JsonValueKind.Undefined ? "null" : value.GetRawText();
    }
}

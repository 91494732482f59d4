using System.Collections.Generic;

/// <summary>
/// Named values handed to a UI content when it is shown.
/// </summary>
public class Params
{
    private Dictionary<string, object> values = new Dictionary<string, object>();

    public void Set(string key, object value)
    {
        values[key] = value;
    }

    /// <summary>
    /// Null when the key was never set.
    /// </summary>
    public object Get(string key)
    {
        object value;
        values.TryGetValue(key, out value);
        return value;
    }
}

using System;

/// <summary>
/// A key and value pair that JSON fills, {"Key": …, "Value": …}, unlike KeyValuePair.
/// </summary>
[Serializable]
public struct SerialKeyValuePair<TKey, TValue>
{
    public TKey Key;
    public TValue Value;

    public SerialKeyValuePair(TKey key, TValue value)
    {
        Key = key;
        Value = value;
    }
}

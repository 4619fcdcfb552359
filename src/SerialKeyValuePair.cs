/// <summary>
/// Serializable key and value pair, generic in both types.
/// </summary>
[System.Serializable]
public struct SerialKeyValuePair<K, V>
{
    public K key;
    public V val;
}

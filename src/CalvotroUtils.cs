using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Small shared helpers and extension methods.
/// </summary>
public static class CalvotroUtils
{
    /// <summary>
    /// Values in declaration order.
    /// </summary>
    public static IEnumerable<T> GetEnumValues<T>() where T : Enum
    {
        return Enum.GetValues(typeof(T)).Cast<T>();
    }

    /// <summary>
    /// Runs a lazy query into a list, so its items can be inspected while debugging.
    /// </summary>
    public static List<T> ToDebuggableList<T>(this IEnumerable<T> source)
    {
        return source.ToList();
    }

    /// <summary>
    /// Maps v linearly from one range onto another, without clamping. For example, 5 in 0..10
    /// onto 100..200 gives 150; a reversed target range mirrors the result.
    /// </summary>
    public static float RemapRange(float v, float fromMin, float fromMax, float toMin, float toMax)
    {
        return toMin + (v - fromMin) / (fromMax - fromMin) * (toMax - toMin);
    }

    public static bool IsGameObjectInMask(this LayerMask mask, GameObject obj)
    {
        return ((int)mask & (1 << obj.layer)) != 0;
    }

    /// <summary>
    /// A key listed more than once keeps the value of its last pair.
    /// </summary>
    public static Dictionary<K, V> ToDict<K, V>(this SerialKeyValuePair<K, V>[] pairs)
    {
        var dict = new Dictionary<K, V>();
        foreach (var pair in pairs)
        {
            dict[pair.key] = pair.val;
        }
        return dict;
    }

    /// <summary>
    /// Unit grid step for the direction, with y up: N is (0, 1), SE is (1, -1).
    /// </summary>
    public static Vector2Int ToVecInt(this Dir8 dir)
    {
        switch (dir)
        {
            case Dir8.N: return new Vector2Int(0, 1);
            case Dir8.E: return new Vector2Int(1, 0);
            case Dir8.S: return new Vector2Int(0, -1);
            case Dir8.W: return new Vector2Int(-1, 0);
            case Dir8.NE: return new Vector2Int(1, 1);
            case Dir8.SE: return new Vector2Int(1, -1);
            case Dir8.SW: return new Vector2Int(-1, -1);
            case Dir8.NW: return new Vector2Int(-1, 1);
            default: return Vector2Int.zero;
        }
    }
}

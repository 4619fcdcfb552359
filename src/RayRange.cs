using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of parallel rays, with origins spread along the segment from (x1, y1) to (x2, y2) and all
/// cast along Dir.
/// </summary>
public struct RayRange
{
    private readonly Vector2 start;
    private readonly Vector2 end;
    public readonly Vector2 Dir;

    public RayRange(float x1, float y1, float x2, float y2, Vector2 dir)
    {
        start = new Vector2(x1, y1);
        end = new Vector2(x2, y2);
        Dir = dir;
    }

    public Vector2 CenterRayPos => Vector2.Lerp(start, end, 0.5f);

    /// <summary>
    /// Evenly spaced origins from start to end, both ends included. For example, 3 rays on 0..1
    /// start at 0, 0.5 and 1; a single ray starts at the centre.
    /// </summary>
    public IEnumerable<Vector2> EvaluateRayPositions(int count)
    {
        if (count == 1)
        {
            yield return CenterRayPos;
            yield break;
        }
        for (int i = 0; i < count; i++)
        {
            yield return Vector2.Lerp(start, end, (float)i / (count - 1));
        }
    }
}

/*
 * Turns this object on Start to face its Dir8 direction; for example, the vector (0,1) gives 90
 * degrees.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirectionPrompt : MonoBehaviour
{
    public Dir8 direction;
    
    void Start()
    {
        var vec = direction.ToVecInt();
        float angle = Mathf.Atan2(vec.y, vec.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}

/*
 * Draws bounds as a red wire box in the editor when the object is selected.
 */
using UnityEngine;

public class MapBoundraryMaker : MonoBehaviour
{
    public Bounds bounds;

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(bounds.center, bounds.size);
    }
}

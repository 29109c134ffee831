/*
 * Places, scales and shows the guide marker in one call; it never hides itself, so callers must
 * deactivate it.
 */
using UnityEngine;

public class CircleGuideLine : MonoBehaviour
{
    public void ShowGuideLine(Vector3 position, Vector3 scale)
    {
        this.transform.position = position;
        this.transform.localScale = scale;
        this.gameObject.SetActive(true);
    }
}

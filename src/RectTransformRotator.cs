/*
 * Spins its RectTransform around the Z axis every frame.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class RectTransformRotator : MonoBehaviour
{
    private RectTransform    rectTransform;
    public float         rotationSpeed = 1.0f;

    #region MonoBehaviourFunc
    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Update()
    {
        // Scaled by deltaTime, so rotationSpeed is degrees per second whatever the frame rate.
        rectTransform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
    }
    #endregion
}

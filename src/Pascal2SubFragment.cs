/*
 * Each time the object is enabled, it picks a random sprite and places itself at a random offset
 * inside dropBound around the camera's x and y, at z 0. It also gives its animator a random speed
 * and, with even odds, flips its current horizontal scale. Awake caches the camera transform that
 * OnReset needs.
 */
using UnityEngine;

public class Pascal2SubFragment : MonoBehaviour
{
    public Sprite[] spriteArray;
    public SpriteRenderer spriterenderer;
    public Animator animator;

    public float animationMinSpeed = 1f;
    public float animationMaxSpeed = 1f;

    public Bounds dropBound;

    Transform cameraTransform;

    public void OnReset()
    {
        spriterenderer.sprite = spriteArray[Random.Range(0, spriteArray.Length)];
        // The offset is drawn between dropBound's min and max, so a bound centred at 0 with size 4
        // places the object up to 2 units either side of the camera.
        transform.position = new Vector3(cameraTransform.position.x, cameraTransform.position.y) + new Vector3(Random.Range(dropBound.min.x, dropBound.max.x), Random.Range(dropBound.min.y, dropBound.max.y), 0);
        animator.speed = Random.Range(animationMinSpeed, animationMaxSpeed);

        // 좌우 반전 가능성이 50% 
        if (Random.value < 0.5f)
            this.transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }

    private void Awake()
    {
        cameraTransform = SceneSingleton<CameraManager>.Instance.transform;
    }

    public void OnEnable()
    {
        OnReset();
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;

        if(cameraTransform != null)
            Gizmos.DrawWireCube(cameraTransform.position, dropBound.size);
        else
            Gizmos.DrawWireCube(dropBound.center + transform.position, dropBound.size);
    }
}

/*
 * Respawns a background sprite on enable like FragmentObject, but keeps its height at or below
 * positionTopLimit, can shake the camera, and plays a random clip. Each reset picks a sprite,
 * position, animation speed and facing, then runs the optional effects.
 */
using UnityEngine;

/// <summary>
/// 随机移动的背景物体
/// </summary>
public class FragmentObjectWithShake : MonoBehaviour
{
    public Sprite[] spriteArray;
    public SpriteRenderer spriterenderer;
    public Animator animator;
    public AudioClip[] shakeClipArray;

    public float animationMinSpeed = 1f;
    public float animationMaxSpeed = 1f;
    public float shakeTime = 0.2f;
    public float shakeIntensity = 0.1f;
    public float positionTopLimit = 100f;
    public bool shakeWhenReset;

    public void OnEnable()
    {
        OnReset();
    }

    public void OnReset()
    {
        spriterenderer.sprite = spriteArray[Random.Range(0, spriteArray.Length)];

        // The upper y bound is the lower of positionTopLimit and the bounds' top, so the limit can
        // only pull spawns down, never push them above the bounds.
        transform.position = new Vector3(Random.Range(SceneSingleton<StageManager>.Instance.playerAttackBounds.min.x, SceneSingleton<StageManager>.Instance.playerAttackBounds.max.x), Random.Range(SceneSingleton<StageManager>.Instance.playerAttackBounds.min.y, Mathf.Min(positionTopLimit, SceneSingleton<StageManager>.Instance.playerAttackBounds.max.y)), 0);


        animator.speed = Random.Range(animationMinSpeed, animationMaxSpeed);

        if (Random.value < 0.5f)
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }

        if (shakeWhenReset)
        {
            // Shaking depends only on shakeWhenReset, so it also happens on every enable.
            SceneSingleton<CameraManager>.Instance.Shake(shakeTime, shakeIntensity, 0.017f, true);
        }

        // The sound plays whenever clips are assigned, whether or not the camera shake was
        // requested.
        if (shakeClipArray != null && shakeClipArray.Length > 0)
        {
            SoundManager.Instance.PlayEffect(shakeClipArray[Random.Range(0, shakeClipArray.Length)]);
        }
    } 

    public void OnDrawGizmosSelected()
    {
        // Draws the spawn height cap as a horizontal line from x -5 to x 5 so it can be placed in
        // the editor.
        Gizmos.DrawLine(new Vector3(-5f, positionTopLimit), new Vector3(5f, positionTopLimit));
    }
}

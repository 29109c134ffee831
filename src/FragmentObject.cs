/*
 * Respawns a background sprite whenever it is enabled: picks a random sprite, places it at a
 * random point inside the stage's playerAttackBounds, randomises animation speed and mirrors it
 * with even odds.
 */
using UnityEngine;

/// <summary>
/// 随机移动的背景物体
/// </summary>
public class FragmentObject : MonoBehaviour
{
    public Sprite[] spriteArray;
    public SpriteRenderer spriterenderer;
    public Animator animator;

    public float animationMinSpeed = 1f;
    public float animationMaxSpeed = 1f;


    public void OnReset()
    {
        // The int overload of Random.Range excludes its upper bound, so any index of a non-empty
        // spriteArray can be chosen.
        spriterenderer.sprite = spriteArray[Random.Range(0, spriteArray.Length)];

        transform.position = new Vector3(Random.Range(SceneSingleton<StageManager>.Instance.playerAttackBounds.min.x, SceneSingleton<StageManager>.Instance.playerAttackBounds.max.x), Random.Range(SceneSingleton<StageManager>.Instance.playerAttackBounds.min.y, SceneSingleton<StageManager>.Instance.playerAttackBounds.max.y), 0);


        animator.speed = Random.Range(animationMinSpeed, animationMaxSpeed);

        if (Random.value < 0.5f)
        {
            // The flip negates the current scale, so across repeated resets the facing is a fresh
            // coin toss relative to the last one, not to the prefab.
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
    public void OnEnable()
    {
        OnReset();
    }
}

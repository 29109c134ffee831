/*
 * Places one explosion effect and sets its draw order from its y. While its trigger is active,
 * each entered collider tagged Player or Bomb gets a hit of 1000 through the BaseObject on that
 * collider or a parent. OnDeactive hides it again.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class StickBombExplosion : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;



    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    public void Init(Vector3 position)
    {
        transform.position = position;
        ChangeSortingOrder();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        
        if (other.isActiveAndEnabled &&
            (other.CompareTag("Player") || other.CompareTag("Bomb")))
        {
            BaseObject obj = other.GetComponentInParent<BaseObject>();
            if (obj != null)
            {
                obj.OnHit(new HitInfo(1000, transform.position));
            }
        }
    }

    private void ChangeSortingOrder()
    {
        spriteRenderer.sortingOrder = (int)(transform.position.y * -100);
    }


}

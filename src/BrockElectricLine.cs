/*
 * One electric segment, switched on and off as a GameObject; while it is active, a Player-tagged
 * collider entering its trigger makes the nearest parent BaseObject receive OnHit.
 */
using UnityEngine;

public class BrockElectricLine : MonoBehaviour
{
    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }

    public void StartElec()
    {
        gameObject.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        if (other.CompareTag("Player") 
            && other.isActiveAndEnabled)
        {
            BaseObject obj = other.GetComponentInParent<BaseObject>();
            if(obj != null)
            {
                obj.OnHit(new HitInfo(1000, transform.position));
            }
        }
    }
}

/*
 * On a 2D collision with a Player that is not dead, asks that Player to start a pull-back from
 * this object's position. Nothing happens when canCollision is false or the linked enemy is dead.
 */
using UnityEngine;


public class PlayerPullBackCollision : MonoBehaviour
{
    public EnemyObject enemy;
    public bool canCollision = true;
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (canCollision == false)
        {
            return;
        }
        // enemy is optional. When it is null, the death check is skipped.
        if (enemy != null)
        {
            if (enemy.IsDead() == true)
            {
                return;
            }
        }

        if (coll.gameObject.CompareTag("Player"))
        { 
            if (coll.gameObject.GetComponent<Player>().isDead == false)
            {
                coll.gameObject.GetComponent<Player>().StartPullBack(this.transform.position);
            }
        }
    }
}

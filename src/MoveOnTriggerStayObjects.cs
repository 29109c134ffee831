/*
 * Pushes any collider whose tag is in targetTagNames by force per second for as long as it stays
 * inside this trigger.
 */
using UnityEngine;


public class MoveOnTriggerStayObjects : MonoBehaviour
{
    public string[] targetTagNames = new string[] { "Player", "Bomb" };
    public Vector3 force = new Vector3(0, -1);

    public void OnTriggerStay2D(Collider2D collision)
    {
        for (int i = 0; i < targetTagNames.Length; i++)
        {
            if (collision.CompareTag(targetTagNames[i]))
            {
                // Scaling by deltaTime makes force a speed, so the default moves one unit per
                // second downward. The break applies the push at most once per collider per frame.
                collision.transform.position += force * Time.deltaTime;
                break;
            }
        }
    }
}

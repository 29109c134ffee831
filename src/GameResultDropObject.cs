/*
 * Moves a sprite along its local y at the speed given to Init, using a random sprite from the
 * array, and deactivates the object once it drops below y -7.
 */
using UnityEngine;

public class GameResultDropObject : MonoBehaviour
{
    public Sprite[] spriteArray;
    public SpriteRenderer spriteRenderer;

    private float moveSpeed;
    private const float destroyPositionY = -7f;

    public void Init(float speed)
    {
        this.moveSpeed = speed;

        // The integer Random.Range excludes its upper bound, so any index of spriteArray can be
        // picked; the array must not be empty.
        this.spriteRenderer.sprite = this.spriteArray[Random.Range(0, this.spriteArray.Length)];
    }

    void Update()
    {
        this.transform.Translate(0f, this.moveSpeed * Time.deltaTime, 0f);

        if (this.transform.position.y < destroyPositionY)
        {
            this.gameObject.SetActive(false);
        }
    }
}

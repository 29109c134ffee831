/*
 * Scrolls a background vertically every frame and moves it back by a fixed distance once it passes
 * a limit, which makes the scroll loop. The direction depends on the current stage id.
 */
using UnityEngine;

public class GameResultBgController : MonoBehaviour
{
    private Bounds spriteBounds;
    private float moveSpeed;
    private float moveSpeedY = 10f;
    private float spriteYSize;

    void Update()
    {
        this.transform.Translate(0.0f, moveSpeedY * Time.deltaTime, 0.0f);

        if ((this.moveSpeed > 0.0f && this.transform.position.y > this.spriteYSize) ||
            (this.moveSpeed < 0.0f && this.transform.position.y < -this.spriteYSize))
        {
            Vector3 pos = this.transform.position;
            // Example with spriteYSize 4: when moving up, y 4.1 becomes 0.1; when moving down
            // (moveSpeed -1), y -4.1 becomes -0.1.
            pos.y -= this.spriteYSize * this.moveSpeed;
            this.transform.position = pos;
        }
    }

    void Awake()
    {
        // The speed is -1 (scroll down) for the two listed stage ids and +1 for any other stage,
        // and moveSpeedY below is flipped to match.
        this.moveSpeed = (Global.Instance.stageId == "Pascal2" || Global.Instance.stageId == "Hans2") ? -1.0f : 1.0f;
        this.spriteBounds = this.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.bounds;
        if (this.moveSpeed < 0.0f)
        {
            this.moveSpeedY = -this.moveSpeedY;
        }
        // The wrap distance is twice the height of the sprite on child 0, so the first child must
        // hold a SpriteRenderer with a sprite.
        this.spriteYSize = this.spriteBounds.size.y * 2.0f;
    }
}

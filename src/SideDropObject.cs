/*
 * Drops an object straight down at a random speed. It is recycled above the camera view at a
 * random x and height once it falls more than 1 unit below the view's bottom or below y -5. It
 * starts on the Object sorting layer and moves to Background once below y 5.
 */
using UnityEngine;
using System;

public class SideDropObject : MonoBehaviour
{
    public Sprite[] spriteArray;
    public SpriteRenderer spriterenderer;

    public float minSpeed = 5f;
    public float maxSpeed = 7f;

    public float cameraShake = 0.2f;

    public float minHeight = 1f;
    public float maxHeight = 3f;
    public float minPositionX = -3f;
    public float maxPositionX = -2.22f;

    Vector3 velocity = Vector3.zero;

    public void OnEnable()
    {
        Reset();
    }

    void Reset()
    {
        spriterenderer.sprite = spriteArray[UnityEngine.Random.Range(0, spriteArray.Length)];
        velocity.y = -UnityEngine.Random.Range(minSpeed, maxSpeed);
        // Spawn y is the top of the camera view plus 1 to 3 units with the default heights.
        transform.position = new Vector3(UnityEngine.Random.Range(minPositionX, maxPositionX), SceneSingleton<CameraManager>.Instance.GetCameraViewMaxRect().y + UnityEngine.Random.Range(minHeight, maxHeight), 0f);
        spriterenderer.sortingLayerName = "Object";
    }

    void Update()
    {
        transform.position += velocity * Time.deltaTime;

        // 게임 영역에서 멀어지면 되돌린다. 
        if (SceneSingleton<CameraManager>.Instance.GetCameraViewMinRect().y > transform.position.y + 1f || transform.position.y < -5f)
        {
            // Each recycle shakes the camera when cameraShake is positive, and Reset also puts the
            // sprite back on the Object layer.
            if (cameraShake > 0)
                SceneSingleton<CameraManager>.Instance.Shake(cameraShake);
            Reset();
            return;
        }

        // 드랍되면서 카메라 밑으로 지나가면 레이어 변경된다.
        if (spriterenderer.sortingLayerName != "Background")
        {
            // 사이드 객체가 카메라의 포지션 아래로 움직이면 
            if (transform.position.y < 5f)
                spriterenderer.sortingLayerName = "Background";
        }
    }
}

using UnityEngine;

public class FishingTimeLine : MonoBehaviour
{
    public Transform rod;
    public Transform hook;

    // 낚싯줄 늘어나는 정도 및 각도 조절 부분
    public void LateUpdate()
    {
        // The rod tip x is its x-scale, so the line starts at the tip.
        transform.localPosition = new Vector2(rod.localScale.x, rod.localPosition.y);  // 낚시줄의 x위치=낚시대의 x위치, y위치는 고정
        transform.localScale = new Vector3(1f, 
            Vector3.Distance(transform.localPosition, hook.localPosition)); // 낚싯줄의 y-scale=낚시대의 y-position과 낚시바늘의 position의 거리
        // Minus 90 because the sprite's length runs along local y, not x.
        transform.localRotation = Quaternion.AngleAxis(Utils.CalAngleDegree(hook.localPosition, transform.localPosition) - 90, 
                                                            Vector3.forward);    // 낚싯줄 각도
    }
}

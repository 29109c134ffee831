/*
 * Positions the fishing hook each frame after other updates. While a fish is hooked, the hook sits
 * on the fish. Otherwise, it drifts horizontally toward the rod tip, using a line length that
 * AddMove clamps vertically.
 */
using UnityEngine;

public class FishingTimeHook : MonoBehaviour
{
    public float mass = 0.5f;
    public float minLineSize = 0.2f;
    public float maxLineSize = 3f;
    public Transform fishingRod;
    private Vector3 m_LocalPosition;
    private FishingTimeFish m_CatchingFish;

    // 낚인 물고기 설정
    public void SetCatchFish(FishingTimeFish fish)
    {
        m_CatchingFish = fish;
    }

    // 낚싯줄 길이 부여 함수
    public void AddMove(float distance)
    {
        // The line length is clamped between minLineSize and maxLineSize. For example, 2.9 + 0.3
        // gives 3.2, which becomes 3.
        m_LocalPosition.y += distance;
        m_LocalPosition.y = Mathf.Min(maxLineSize, m_LocalPosition.y);
        m_LocalPosition.y = Mathf.Max(minLineSize, m_LocalPosition.y);
    }

    // 물고기가 있을 경우 고기위치로 낚시줄 위치 이동, 물고기가 없을 경우 낚시대 x위치 추적하도록
    public void LateUpdate()
    {
        if (m_CatchingFish)
        {
            transform.position = m_CatchingFish.transform.position;
            // The fish's position is copied back so that, once the fish is cleared, the hook
            // continues from where the fish was.
            m_LocalPosition = transform.localPosition;
        }
        else
        {
            // The x position moves toward the rod's x scale, which is used as the tip position, by
            // at most mass units per second.
            m_LocalPosition.x = Mathf.MoveTowards(m_LocalPosition.x, fishingRod.transform.localScale.x, mass * Time.deltaTime);
            transform.localPosition = m_LocalPosition;
        }
    }

    private void Awake()
    {
        m_LocalPosition = transform.localPosition;
    }
}

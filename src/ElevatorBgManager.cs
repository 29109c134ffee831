using UnityEngine;

/// <summary>
/// 엘리베이터 게임 배경매니저.이펙트를 무작위로 돌리는 컴포넌트.
/// </summary>
public class ElevatorBgManager : MonoBehaviour
{
    public Animator[] effectAnimatorArray; ///< 이펙트 동작할 에니메이터 
    /// <summary>
    /// Random.Range with floats includes both ends; a min above the max just swaps the range.
    /// </summary>
    public float effectAppearanceMinTime; ///< 이펙트 등장 최소 딜레이
    public float effectAppearanceMaxTime = 3f; ///< 이펙트 등장 최대 딜레이
    public float effectAnimatiorMinSpeed = 1f; ///< 이펙트 애니매이션 최소 속도
    public float effectAnimatiorMaxSpeed = 2f; ///< 이펙트 애니매이션 최대 속도
    ElevatorBgController[] controllerArray;
    float elapsedTime;
    float appearanceTime;
    void Awake()
    {
        // Collected once in Awake; controllers added later receive no pattern changes.
        controllerArray = GetComponentsInChildren<ElevatorBgController>();
        SetEffectAppearanceTime();
    }

    /// <summary>
    /// 이펙트가 나타나는 시간을 설정한다.
    /// </summary>
    void SetEffectAppearanceTime()
    {
        elapsedTime = 0f;
        appearanceTime = Random.Range(effectAppearanceMinTime, effectAppearanceMaxTime);
    }

    /// <summary>
    /// 보스가 등장할 때 패턴을 동작하는 함수.
    /// </summary>
    /// <param name="isBossAppear">보스 등장 여부</param>
    public void SetPattern(bool isBossAppear)
    {
        for (int i = 0; i < controllerArray.Length; i++)
        {
            controllerArray[i].SetPattern(isBossAppear);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // No effects configured means the timer never runs.
        if(this.effectAnimatorArray.Length == 0)
        {
            return;
        }
        elapsedTime += Time.deltaTime;
        // Only one effect fires per frame even if several delays elapsed, and the timer restarts
        // from zero.
        if(appearanceTime <= elapsedTime)
        {
            SetEffectAppearanceTime();
            ActiveEffect();
        }
    }
    /// <summary>
    /// 효과를 나타나게 하는 함수.
    /// </summary>
    void ActiveEffect()
    {
        Animator effect = effectAnimatorArray[Random.Range(0, effectAnimatorArray.Length)];
        // Effects are only activated here; each effect must deactivate itself to be replayed
        // visibly.
        effect.gameObject.SetActive(true);
        effect.speed = Random.Range(this.effectAnimatiorMinSpeed, this.effectAnimatiorMaxSpeed);
    }
}

/*
 * Sizes an Image's width between minWidth and maxWidth according to a fraction from 0 to 1,
 * optionally animating toward the new fraction. values holds the fraction drawn now and maxValues
 * the target; SetValue sets the target, Update advances values each frame, and SetGageScale
 * applies the width and calls OnAniComplete when the target is reached.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GageScaleController : MonoBehaviour {

    private Image image;

    private RectTransform rect;

    private Vector2 size;

    /// <summary>
    /// width의 최소치
    /// </summary>
    public int minWidth = 0;

    /// <summary>
    /// width의 최대치
    /// </summary>
    public int maxWidth;

    /// <summary>
    /// 현재값
    /// </summary>
    private float values;

    private float maxValues;

    /// <summary>
    /// value값이 변할 때 animation이 동작하는지 여부
    /// </summary>
    public bool showAnimation;

    private bool setAnimation;

    /// <summary>
    /// value 변화시 애니메이션 동작 속도
    /// </summary>
    public float animationSpeed = 0.02f;

    public Action OnAniComplete;

    // 애니메이션 사용시 가속도를 붙이는 여부
    public bool UseAccelAnimation = true;

    private void Awake()
    {
        image = GetComponent<Image>();
        rect = GetComponent<RectTransform>();
        size = rect.sizeDelta;
    }

    public void Reset()
    {
        setAnimation = false;
        values = 0;
        maxValues = 0;
        size.x = minWidth;
        rect.sizeDelta = size;
    }

    #region 넓이 container 세팅하기
    /// <summary>
    /// 최대값과 값을 넣어 비율로 연산
    /// </summary>
    /// <param name="value">현재 value값</param>
    /// <param name="maxValue">container의 최대값</param>
    public void SetValue(float value, float maxValue, bool showAni = true)
    {
        if (maxValue == 0)
        {
            SetValue(0, showAni);
        }
        else
        {
            SetValue(value / maxValue, showAni);
        }
    }

    /// <summary>
    /// 비율값으로 넣어 연산
    /// </summary>
    /// <param name="setPercent">넣는 비율값</param>
    public void SetValue(float setPercent, bool showAni = true)
    {
        if (setPercent > 1)
        {
            setPercent = 1;
        }
        else if (setPercent <= 0.0001f)
        {
            setPercent = 0;
        }

        // Animation runs only when both the component and the caller allow it; values then stays
        // where it is and Update moves it toward the target.
        if (showAnimation && showAni != false)
        {
            setAnimation = true;
        }
        else
        {
            values = setPercent;
        }
        maxValues = setPercent;
        image.enabled = true;

        SetGageScale(values, showAni);
    }

    void SetGageScale(float newPercent, bool callBack = true)
    {
        // Animation only moves upward: a target below the drawn value snaps immediately, and
        // reaching the target ends the animation.
        if (newPercent >= maxValues)
        {
            newPercent = maxValues;
            setAnimation = false;
        }

        values = newPercent;
        size.x = (maxWidth - minWidth) * newPercent + minWidth;
        rect.sizeDelta = size;
        image.enabled = newPercent > 0;

        // Also fires for an immediate set with callBack true, so OnAniComplete can run
        // synchronously inside SetValue.
        if (newPercent >= maxValues)
        {
            if (callBack)
            {
                RunOnAniCompleteAction();
            }
        }
    }

    /// <summary>
    /// value값이 변할 때 이동하는 애니메이션
    /// </summary>
    void Update()
    {
        if (!showAnimation || !setAnimation)
            return;

        if (UseAccelAnimation)
        {
            // Eases out by stepping a share of the remaining gap, at least 0.0002, so it always
            // finishes; with speed 0.02 and a 0.016-second frame, a 0.5 gap steps 0.00016, raised
            // to 0.0002.
            values += Mathf.Max(0.0002f, (maxValues - values) * (animationSpeed * Time.deltaTime));
        }
        else
        {
            values += animationSpeed * Time.deltaTime;
        }
        SetGageScale(values);
    }

    void RunOnAniCompleteAction()
    {
        if (OnAniComplete == null)
            return;

        OnAniComplete();
    }
    #endregion
}

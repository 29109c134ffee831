/*
 * Keeps a bullet-time amount between zero and a maximum and shows it as a bar by scaling a
 * RectTransform horizontally. DecreaseBulletTime and IncreaseBulletTime clamp the value and
 * redraw, while Init, run on each enable, refills it without redrawing.
 */
using UnityEngine;

public class BulletTimeBar : MonoBehaviour {
    public RectTransform bulletTimeRectTransform;
    #region Value
    private float _maxBulletTime = 10;
    private float _bulletTime = 10;
    public float maxBulletTime {
        get { return _maxBulletTime; }
        set { _maxBulletTime = value; }
    }
    public float bulletTime {
        get { return _bulletTime; }
        set { _bulletTime = value; }
    }
    private CanvasGroup canvasGroup;
    #endregion

    public void DecreaseBulletTime(float value) {
        // Clamped at zero, so draining more than remains empties the bar rather than going
        // negative.
        bulletTime -= value;
        if (bulletTime < 0)
        {
            bulletTime = 0;
        }
        SetBulletTimeBar();
    }

    public void IncreaseBulletTime(float value) {
        bulletTime += value;
        if (bulletTime > maxBulletTime)
        {
            bulletTime = maxBulletTime;
        }
        SetBulletTimeBar();
    }

    #region 인터페이스
    private void Awake() {
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void OnEnable() {
        Init();
    }
    #endregion

    #region 초기화
    public void Init() {
        bulletTime = maxBulletTime;
    }
    #endregion

    #region Bullet time Value & UI
    public void SetBulletTimeBar() {
        Vector3 scale = bulletTimeRectTransform.localScale;
        // Fill fraction: 2.5 of 10 gives an x scale of 0.25, while y and z keep their current
        // values.
        scale.x = bulletTime / maxBulletTime;
        bulletTimeRectTransform.localScale = scale;
    }
    #endregion

    public void SetAlpha(float value) {
        canvasGroup.alpha = value;
    }
}

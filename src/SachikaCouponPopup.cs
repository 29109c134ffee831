/*
 * Popup showing progress toward seven coupons. It shows the count and the fixed maximum of 7 as
 * text, fills two gauges to the count's share of 7, and picks a sprite by the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class SachikaCouponPopup : BasePopup {
    public Sprite[] couponSpriteArray;
    public Text couponeCountText;
    public Text couponMaxCountText;
    public Image couponImage;
    public GageScaleController gageFiller;
    public GageScaleController gageLight;

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction = null, OnCancelCallbackEvent cancelCallbackFunction = null, params string[] values) {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);

        int couponCount = Global.Instance.GetSachikaCouponCount();

        couponeCountText.text = couponCount.ToString();
        couponMaxCountText.text = 7.ToString();

        // Float division; for example, 3 coupons gives about 0.43, and 9 is clamped to 1 on the
        // next line.
        float rate = couponCount / 7f;
        rate = Mathf.Min(1f, rate);

        // Both gauges are reset before they are set, so each opening fills from a fresh state.
        gageFiller.Reset();
        gageLight.Reset();

        gageFiller.SetValue(rate, true);
        gageLight.SetValue(rate, true);

        // The sprite is indexed by the raw, unclamped count, so the array needs an entry for every
        // count that can occur.
        couponImage.sprite = couponSpriteArray[Global.Instance.GetSachikaCouponCount()];
    }
}

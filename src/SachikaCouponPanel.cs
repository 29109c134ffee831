/*
 * Shows one coupon object per owned coupon and clears the coupon new mark when the panel opens.
 */
using UnityEngine;

public class SachikaCouponPanel : MonoBehaviour
{
    public GameObject[]    couponeArray;

    #region MonoBehaviourFunc
    public void OnEnable()
    {
        var totalCount = Global.Instance.GetSachikaCouponCount();
        for(var ix = 0; ix < couponeArray.Length; ix++)
        {
            // Activates the first totalCount entries. A count of 0 hides all of them, and a count
            // above the array length shows all of them.
            couponeArray[ix].SetActive(ix < totalCount);
        }

        NewMarkManager.Instance.RemoveNews(NewMarkManager.NewIconMarkType.SachikaCoupon);
    }

    public void OnDisable()
    {
        // Skipped when no MainMenuManager instance exists.
        if(SceneSingleton<MainMenuManager>.hasInstance == true)
        {
            SceneSingleton<MainMenuManager>.Instance.RefreshEtcTabMark();
        }
    }
    #endregion
}

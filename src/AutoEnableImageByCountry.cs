/*
 * Keeps an Image hidden until the Global singleton exists and reports itself initialized, checking
 * once per frame. It then shows the Image only when Utils.GetCountryCode() equals
 * activeTargetCountryCode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class AutoEnableImageByCountry : MonoBehaviour
{
    public Image targetImage;
    private void OnValidate()
    {
        if (targetImage==null)
        {
            Debug.LogError("AutoEnableImageByLanguage TargetImage is Null");
        }
    }
    public string activeTargetCountryCode = "KR";
    IEnumerator Start()
    {
        targetImage.enabled = false;
        while (true)
        {
            if(Global.HasInstance && Global.Instance.isInitialized)
            {
                targetImage.enabled = (activeTargetCountryCode == Utils.GetCountryCode());
                break;
            }
            yield return null;
        }
    }
}

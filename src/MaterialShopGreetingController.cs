/*
 * Runs on every enable to set the shop background and greeting: if Global holds the
 * FirstGetMaterial menu dialogue, a random message text is shown over shopBgWithCobra; otherwise
 * the greeting and its backdrop are hidden.
 */
using System;
using Ara;
using UnityEngine;
using UnityEngine.UI;

public class MaterialShopGreetingController : MonoBehaviour
{
    [Header("商店底图(有贪吃蛇纸箱时的图片(第一次和cobra对话时的底图))")]
    public Sprite shopBgNoneCobra;
    [Header("商店底图")]
    public Sprite shopBgWithCobra;
    [Header("商店底图")]
    public Image shopBg;
    [Header("greeting文字")]
    public Text greetingText;
    public Image greetingTextBg;

    private void OnEnable()
    {
        if (Global.Instance.ContainMenuDialogue("FirstGetMaterial"))
        {
            // Integer Random.Range excludes its upper bound, so with Length 3 the index is 0, 1 or
            // 2.
            string key = GameData.Instance.shopMessageCount[UnityEngine.Random.Range(0, GameData.Instance.shopMessageCount.Length)];
            greetingText.text = GameData.Instance.texts[key];
            shopBg.sprite = shopBgWithCobra;
            greetingText.gameObject.SetActive(true);
            greetingTextBg.gameObject.SetActive(true);
        }
        else
        {
            shopBg.sprite = shopBgNoneCobra;
            greetingText.gameObject.SetActive(false);
            greetingTextBg.gameObject.SetActive(false);
        }
    }
}

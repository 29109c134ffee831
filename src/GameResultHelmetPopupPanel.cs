/*
 * Popup for a newly gained helmet. It looks up the helmet by the id in the first value, fills in
 * the name, effect text and icon, then plays an opening sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultHelmetPopupPanel : BasePopup {
    public Image helmetImage;

    public Text helmatNameText;
    public Text helmatDescriptionText;

    public AudioClip openClip;

    public override void Init(OnConfirmCallbackEvent confirmCallbackFunction=null, OnCancelCallbackEvent cancelCallbackFunction=null, params string[] values) {
        base.Init(confirmCallbackFunction, cancelCallbackFunction, values);
        
        string helmetId = values[0];
        var info = GameData.Instance.m_dicHelmet[helmetId];

        helmatNameText.text = GameData.Instance.texts[info.textId];
        helmatDescriptionText.text = Utils.GetHelmetEffectString(info);

        // The icon sprite is named after the helmet id itself.
        helmetImage.sprite = GameResultLoadManager.Instance.GetSprite("Ui/HelmetIcons",helmetId);

        SoundManager.Instance.PlayEffect(openClip);
    }
}

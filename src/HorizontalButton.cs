using UnityEngine;
using UnityEngine.UI;

public class HorizontalButton : MonoBehaviour
{
    public bool activeTarget = true;
    public int moveTab;
    public GameObject targetGameObject;

    // 네트워크가 꼭 필요한 버튼은 이 변수를 true한다.
    public bool checkNetworkConnect;

    private HorizontalScroller horizontalScroller;

    private Button thisButton;

    void OnDisable()
    {
        if (activeTarget == false)
        {
            // With activeTarget false the target is only ever hidden here, never shown.
            this.targetGameObject.SetActive(false);
        }
    }

    protected virtual void Awake()
    {
        horizontalScroller = this.GetComponentInParent<HorizontalScroller>();
        thisButton = this.GetComponent<Button>();
        thisButton.onClick.AddListener(
            () =>
            {
                OnButtonClick();
            }
        );
    }

    protected bool CheckNetwork()
    {
        if (checkNetworkConnect == true)
        {
            // No NTP offset is taken as no network connection.
            if (UnbiasedTime.Instance.ntpTimeOffset.HasValue == false)
            {
                // Asks for the time again so a later click can succeed.
                UnbiasedTime.Instance.GetTimeAndVersion();      //다시 요청
                GlobalUi.Instance.globalPopup.ShowSystemPopupPanel(GameData.Instance.texts["Popup_NetworkError"], true, null, null);
                return false;
            }
        }
        return true;
    }

    public virtual void OnButtonClick()
    {
        if (CheckNetwork() == false)
        {
            return;
        }

        //null check를 하는 이유는, anchor 정리를 prefab 단계에서 미리하는데, 
        //Awake()가 호출되기 전에, OnButtonClick()이 질러질 수 있기 때문이다.
        if (horizontalScroller == null)
        {
            // Runs Awake by hand to get the scroller; this also adds the click listener again.
            Awake();
        }
        horizontalScroller.GotoTab(moveTab);

        if (activeTarget == true)
        {
            this.targetGameObject.SetActive(true);
        }
    }

    public virtual void ButtonClickWithoutTabChangeSound()
    {
        if (CheckNetwork() == false)
        {
            return;
        }

        //null check를 하는 이유는, anchor 정리를 prefab 단계에서 미리하는데, 
        //Awake()가 호출되기 전에, OnButtonClick()이 질러질 수 있기 때문이다.
        if (horizontalScroller == null)
        {
            Awake();
        }
        // Same as OnButtonClick but calls GotoTab(moveTab, false), which skips the static busy
        // check and the sound.
        horizontalScroller.GotoTab(moveTab, false);

        if (activeTarget == true)
        {
            this.targetGameObject.SetActive(true);
        }
    }
}

/*
 * Slides between tab pages, which are the direct children of this RectTransform, by moving the
 * container so the chosen child lands where the current one was. GotoTab shows the target child
 * and computes a destination, then Update eases toward it until FinishMove hides the old tab and
 * records the new index. Each child needs a CanvasGroup, which lets only the shown tab take
 * raycasts. The static nowAnimating flag is shared by every scroller, so the one-argument GotoTab
 * refuses while any of them moves, while animating blocks a second move on this one.
 */
using UnityEngine;

public class HorizontalScroller : MonoBehaviour
{
    public int currentTabIndex
    {
        get
        { return this.currentTabNum; }
    }

    public AudioClip tapChangeClip;

    public NewMarkViewer[] newMarkViewerArray;

    private RectTransform rectTransform;
    private Vector3 initPos;
    private Vector3 destPos = Vector3.zero;
    private int currentTabNum = 0;
    private int moveTab;
    private Vector3 velocity;
    private bool animating = false;
    /// <summary>
    /// Static, so shared across all instances; it is set and cleared together with animating.
    /// </summary>
    private static bool nowAnimating = false;

    private const float smoothTime = 0.05f;
    private const float stopThreshold = 5f;

    public void Awake()
    {
        animating = false;
        rectTransform = this.GetComponent<RectTransform>();
        // Kept so Reset can put the container back at its starting offset; Reset needs this to
        // have run first.
        initPos = rectTransform.anchoredPosition3D;
    }

    void OnEnable()
    {
        Reset();
        RefreshNewMarks();
    }

    /// <summary>
    /// Ends any running slide, returns to tab 0 at initPos and drops the back key handler; every
    /// other child stops taking raycasts, is hidden, and its Deactive component, if present, is
    /// told.
    /// </summary>
    public void Reset()
    {
        if (animating)
        {
            animating = false;
            nowAnimating = false;
        }
        velocity = Vector3.zero;
        currentTabNum = 0;
        rectTransform.anchoredPosition3D = initPos;
        ApplicationManager.Instance.CancelBackKeyEvent(GotoFirstTab);

        for (int count = 0; count < this.transform.childCount; count++)
        {
            if (count == currentTabNum)
            {
                this.transform.GetChild(currentTabNum).gameObject.SetActive(true);
                this.transform.GetChild(currentTabNum).GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                this.transform.GetChild(count).GetComponent<CanvasGroup>().blocksRaycasts = false;
                this.transform.GetChild(count).gameObject.SetActive(false);
                Deactive deactive = this.transform.GetChild(count).GetComponent<Deactive>();
                if (deactive != null)
                {
                    deactive.OnChildDeactive();
                }
            }
        }
    }

    //return value : whether animation started or not
    public bool GotoTab(int tabIndex)
    {
        if (nowAnimating == true)
        {
            return false;
        }

        return GotoTab(tabIndex, true);
    }

    //return value : whether animation started or not
    public bool GotoTab(int tabIndex, bool withChangeSound)
    {
        if (animating == true)
        {
            return false;
        }

        bool started = false;
        this.moveTab = tabIndex;

        //다른 Horizontal Scroller의 내부 탭들은 모두 첫 화면으로 초기화시킨다.
        HorizontalScroller childScroller = this.transform.GetChild(currentTabNum).GetComponent<HorizontalScroller>();
        // Runs even when the target is the current tab, so a nested scroller in the current page
        // always goes back to its first tab.
        if (childScroller != null)
        {
            childScroller.Reset();
        }

        //검증
        if (this.moveTab != this.currentTabNum)
        {
            animating = true;
            nowAnimating = true;
            //검증통과

            //현재 보고 있는 화면 Interaction 막음
            this.transform.GetChild(currentTabNum).GetComponent<CanvasGroup>().blocksRaycasts = false;

            //이동할 화면 출력
            this.transform.GetChild(moveTab).gameObject.SetActive(true);

            //이동 애니메이션 계산
            //Touch 좌표
            float moveTabXPos = this.transform.GetChild(moveTab).GetComponent<RectTransform>().anchoredPosition3D.x;
            float lastTabXPos = this.transform.GetChild(currentTabNum).GetComponent<RectTransform>().anchoredPosition3D.x;

            // Example: current tab at x 0 and target at x 1080 gives -1080, so the container moves
            // left by 1080 and the target takes the current tab's place.
            float touchX = lastTabXPos - moveTabXPos;

            //UI 좌표
            this.destPos = rectTransform.anchoredPosition3D + (Vector3.right * touchX);

            started = true;

            if (withChangeSound == true)
            {
                SoundManager.Instance.PlayEffect(tapChangeClip);
            }
        }

        // Also runs when no move starts, in which case the method returns false.
        RefreshNewMarks();

        return started;
    }

    private void RefreshNewMarks()
    {
        if (newMarkViewerArray != null)
        {
            for (int i = 0; i < newMarkViewerArray.Length; i++)
            {
                newMarkViewerArray[i].Refresh();
            }
        }
    }

    private void FinishMove()
    {
        //활성화
        this.transform.GetChild(moveTab).GetComponent<CanvasGroup>().blocksRaycasts = true;

        //비활성화
        this.transform.GetChild(currentTabNum).gameObject.SetActive(false);

        //new mark 갱신
        NewMarkViewer[] markViewers = this.transform.GetChild(moveTab).GetComponentsInChildren<NewMarkViewer>();
        for (int i = 0; i < markViewers.Length; i++)
        {
            markViewers[i].Refresh();
        }

        //마무리
        this.currentTabNum = moveTab;
        this.animating = false;
        nowAnimating = false;

        // The back key only needs to lead home while away from tab 0.
        if (currentTabNum == 0)
        {
            ApplicationManager.Instance.CancelBackKeyEvent(GotoFirstTab);
        }
        else
        {
            ApplicationManager.Instance.SetBackKeyEvent(GotoFirstTab);
        }
    }

    private void GotoFirstTab()
    {
        GotoTab(0);
    }

    void Update()
    {
        if (!this.animating)
        {
            return;
        }

        rectTransform.anchoredPosition3D = Vector3.SmoothDamp(rectTransform.anchoredPosition3D, destPos, ref velocity, smoothTime);

        // Finishes only when horizontal speed is at most 5 and x is within 10 units of destPos;
        // the position is left where SmoothDamp stopped.
        if (Mathf.Abs(velocity.x) <= stopThreshold)
        {
            if (Mathf.Abs(rectTransform.anchoredPosition3D.x - destPos.x) < 10f)
            {
                FinishMove();
            }
        }
    }

}

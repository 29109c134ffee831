using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 드래그하다가 가로로 스크롤 하기 위한 클래스입니다.
public class ScrollRectSwitcher : UnityEngine.EventSystems.EventTrigger
{

    /// <summary>
    /// Sideways distance the content must move from its start before the tab switch fires.
    /// </summary>
    public float horizontalDragThreshold = 100f;    // 가로 스크롤을 지원하는 스크롤뷰를 쓸때, 가로 스크롤을 발생시킬 드래그 거리를 제한합니다.
    public HorizontalScroller horizontalScrollbar;  // 가로 스크롤을 지원하는 스크롤바
    public ScrollRect scrollRect;                   // 정적으로 설정될 스크롤뷰
    public RectTransform horizontalRectTransform;   // 가로 스크롤을 지원하는 뷰의 Transform
    public int myIndex;                             // 가로 스크롤 바에서 어떤 인덱스에 위치하는지.
    public bool onlyHorizontal;                     // 가로 스크롤을 지원하는 스크롤뷰입니다.

    private Vector2 m_DragDelta;                // 누적 드래그 거리
    /// <summary>
    /// A drag counts as vertical only if |x| &lt; |y| * 2; e.g. x=30, y=20 stays vertical because
    /// 30 &lt; 40.
    /// </summary>
    float k_DragVerticalRate = 2f; // 이 값만큼 세로로 드래그 해야 세로 드래그가 활성화 됩니다. 약 2배 만큼 x 거리보다 y 거리가 짧아도 드래그 왼쪽/오른쪽 이벤트가 실행될수 있음

    private bool m_IsVerticalScrolling;     // 현재 세로 / 가로 스크롤/드래그를 지원해 준다.
    private bool m_IsRepositioning;         // 가장 고유의 위치로 이동하기 바쁘다
    private float m_HorizontalOriginPosition;       // 가로 스크롤바의 고유 x 위치
    bool m_IsStarted;

    RectTransform m_OriginRectTransform;
    Vector3 m_MovingPosition;

    void Awake()
    {
        if (scrollRect == null)
        {
            scrollRect = GetComponent<ScrollRect>();
        }
        // The vertical content is remembered so the shared ScrollRect can switch its content
        // between the two views each drag.
        m_OriginRectTransform = scrollRect.content;
        if (horizontalRectTransform == null)
        {
            horizontalRectTransform = m_OriginRectTransform;
        }

        if (m_OriginRectTransform != horizontalRectTransform)
        {
            AddHorizontalScrollView();
        }
    }

    void AddHorizontalScrollView()
    {
        // Skips setup if a ScrollRect already exists, so a second Awake never stacks components.
        if (horizontalRectTransform.GetComponent<ScrollRect>() != null)
        {
            return;
        }
        var scrollView = horizontalRectTransform.gameObject.AddComponent<ScrollRect>();
        scrollView.vertical = false; // 가로만 스크롤을 지원해 준다.
        scrollView.horizontal = true;
        // The new horizontal view scrolls itself; its own switcher is marked horizontal-only.
        scrollView.content = scrollView.gameObject.GetComponent<RectTransform>();


        //자식에도 ScrollRectSwitcher 가 Enable 될때 적용해야 할 설정을 넣는다.
        var scrollRectSwitcher = scrollView.gameObject.AddComponent<ScrollRectSwitcher>();
        scrollRectSwitcher.onlyHorizontal = true;
        scrollRectSwitcher.horizontalDragThreshold = horizontalDragThreshold;
        scrollRectSwitcher.myIndex = myIndex;
        scrollRectSwitcher.horizontalScrollbar = horizontalScrollbar;
    }

    void Start()
    {
        m_HorizontalOriginPosition = horizontalRectTransform.anchoredPosition.x;
        m_IsRepositioning = false;
        m_MovingPosition = horizontalRectTransform.anchoredPosition;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (m_IsRepositioning)
        {
            return;
        }

        m_IsStarted = true;

        // Direction comes from press point to current point, so the decision uses the whole
        // movement since touch-down.
        m_DragDelta = eventData.pressPosition - eventData.position;
        m_IsVerticalScrolling = !onlyHorizontal && Mathf.Abs(m_DragDelta.x) < Mathf.Abs(m_DragDelta.y) * k_DragVerticalRate;

        scrollRect.vertical = m_IsVerticalScrolling;
        scrollRect.horizontal = !m_IsVerticalScrolling; // x 값이 y 보다 크거나, 여기에 해당해서, 세로스크롤이 아닌경우, 가로스크롤이 된다.

        if (m_IsVerticalScrolling)
        {
            scrollRect.content = m_OriginRectTransform;
        }
        else
        {
            m_IsRepositioning = false;
            scrollRect.content = horizontalRectTransform;
        }

        // Forwarded after content is chosen so the ScrollRect drags the right view.
        scrollRect.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (m_IsVerticalScrolling || m_IsRepositioning)
        {
            return;
        }

        // 드래그 거리를 계속해서 감지한다.
        if (horizontalDragThreshold <= Mathf.Abs(horizontalRectTransform.anchoredPosition.x - m_HorizontalOriginPosition))
        {               
            horizontalScrollbar.GotoTab(myIndex);
            m_IsRepositioning = true;
            // The ScrollRect is disabled while Update slides the view back, so drag input cannot
            // fight the animation.
            scrollRect.enabled = false;
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (m_IsRepositioning)
        {
            return;
        }

        // 본 객체에서 리포지션을 지정하지 않았다면 세로 스크롤일 경우만 해준다

        if (m_IsVerticalScrolling)
        {
            scrollRect.OnEndDrag(eventData);
        }
        else
        {
            m_IsRepositioning = true;
            scrollRect.enabled = false;
        }
    }

    void OnEnable()
    {        
        // Before Start has stored the origin position, resetting would move the view to x 0.
        if (!m_IsStarted)
        {
            return;
        }

        m_IsRepositioning = false;
        m_MovingPosition.x = m_HorizontalOriginPosition;
        horizontalRectTransform.anchoredPosition = m_MovingPosition;
        scrollRect.enabled = true;
    }

    void Update()
    {
        if (!m_IsRepositioning)
        {
            return;
        }

        m_MovingPosition = horizontalRectTransform.anchoredPosition;
        // Eases toward the origin at 20 per second of the remaining gap; snaps and re-enables when
        // within 1 unit.
        m_MovingPosition.x += (m_HorizontalOriginPosition - m_MovingPosition.x) * Time.deltaTime * 20;
        horizontalRectTransform.anchoredPosition = m_MovingPosition;

        if (Mathf.Abs(m_MovingPosition.x - m_HorizontalOriginPosition) < 1f)
        {
            OnEnable();
        }
    }
}

/*
 * Runs a timed wind gust. StartWinds shows the backdrop, enables an AreaEffector2D and sends each
 * pooled wind object from the start point to a point lower down. Update accumulates time while the
 * gust is active; once the time reaches the duration set by Init, it calls FinishWinds and then
 * the finish callback. forceMagnitude exposes the effector's live force, and
 * originalForceMagnitude keeps the value read in Awake so callers can restore it.
 */
using UnityEngine;
using DG.Tweening;

public class SnortingWindController : ObjectPoolController
{
   

    public delegate void OnFinishEvent();

    public GameObject snortingWindObject;
    public GameObject snortingBack;
    public GameObject areaEffectorObject;
    public Transform windStartPositionTransform;
    /// <summary>
    /// Defaults to 3 s until Init overrides it.
    /// </summary>
    private float m_SnortingTime = 3.0f;
    private float m_CurrentTime;
    private bool m_Snorting;
    private OnFinishEvent m_CallbackFunc;
    private AreaEffector2D m_AreaEffector;
    private float m_OriginalForceMagnitude;
    private const float k_WindPositionYOffset = 1.5f;

    public bool isActive
    {
        get { return m_Snorting; }
    }
    public float originalForceMagnitude
    {
        get { return m_OriginalForceMagnitude; }
    }
    public float forceMagnitude
    {
        get { return m_AreaEffector.forceMagnitude; }
        set { m_AreaEffector.forceMagnitude = value; }
    }
    protected override void Awake()
    {
        base.Awake();
        m_AreaEffector = areaEffectorObject.GetComponent<AreaEffector2D>();
        // Captured once, before any caller changes forceMagnitude.
        m_OriginalForceMagnitude = m_AreaEffector.forceMagnitude;
    }
    public void StartWinds()
    {
        m_Snorting = true;
        m_CurrentTime = 0;
        snortingBack.SetActive(true);
        areaEffectorObject.SetActive(true);
        // Every pooled wind object is launched; with 3 objects, the end points sit 0, 1.5 and 3.0
        // units below the start.
        int snortingCount = GetObjectCount(snortingWindObject.name);
        for (int i = 0; i < snortingCount; i++)
        {
            GameObject snortingWind = GetObject(snortingWindObject.name);
            SnortingWind snortingWindCom = snortingWind.GetComponent<SnortingWind>();
            snortingWindCom.Init(windStartPositionTransform.position,
                new Vector3(windStartPositionTransform.position.x,
                            windStartPositionTransform.position.y - i*k_WindPositionYOffset,
                            windStartPositionTransform.position.z));
        }
    }
    public void FinishWinds()
    {
        m_CurrentTime = 0;
        m_Snorting = false;
        snortingBack.SetActive(false);
        areaEffectorObject.SetActive(false);
        Reset();
    }
    void Update()
    {
        if (!m_Snorting)
            return;
        m_CurrentTime += Time.deltaTime;
        // Uses >=, so one frame's overshoot still ends the gust; FinishWinds clears m_Snorting
        // before the callback, and the callback may start a new gust.
        if (m_CurrentTime >= m_SnortingTime)
        {
            FinishWinds();
            if (m_CallbackFunc != null)
                m_CallbackFunc();
        }
    }
    private void SetWindDirectionX(float director)
    {
        // Mirrors the whole controller horizontally; -1 flips it and 1 restores it.
        transform.localScale = new Vector3(director, 1, 1);
    }
    /// <summary>
    /// Call this before StartWinds to set the duration and callback; a null callback is allowed and
    /// is skipped in Update.
    /// </summary>
    public void Init(OnFinishEvent newCallbackFunction,float snortingTime)
    {
        base.Init();
        m_CallbackFunc = newCallbackFunction;
        m_SnortingTime = snortingTime;
        m_Snorting = false;
        snortingBack.SetActive(false);
        areaEffectorObject.SetActive(false);
    }
}

using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The in-game joystick. A touch on its area places the d-pad under the finger (or keeps it at
/// the saved position when the fixed-position option is on) and a drag from there sets the
/// "Horizontal" and "Vertical" input axes that UserController moves the player by. It also holds
/// the weapon buttons' layout: their saved position, the hand side and which weapon buttons are
/// shown. Settings are read again by the Change* methods after the joystick setting popup or the
/// tutorial hand choice writes them.
/// </summary>
public class FloatingJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    /// <summary>
    /// The d-pad base; its size sets how far the handle travels.
    /// </summary>
    public RectTransform background;
    public RectTransform handle;
    /// <summary>
    /// Parent of both weapon buttons; placed at the saved weapon button position and mirrored for
    /// left-hand control.
    /// </summary>
    public RectTransform weaponButtonsTransform;
    public GameObject primaryWeaponButtonObject;
    public GameObject secondaryWeaponButtonObject;
    /// <summary>
    /// Blank images in the place of the weapon buttons, shown while a button is off.
    /// </summary>
    public GameObject primaryWeaponButtonEmptyImageObject;
    public GameObject secondaryWeaponButtonEmptyImageObject;
    /// <summary>
    /// The tutorial's pointer; TutorialManager moves it onto a weapon button.
    /// </summary>
    public GameObject buttonIndicatorObject;

    /// <summary>
    /// Part of the background radius the handle may travel; input reaches 1 at that distance.
    /// </summary>
    [Range(0f, 1f)]
    public float handleRange = 1f;
    /// <summary>
    /// Input shorter than this (0..1) counts as none.
    /// </summary>
    [Range(0f, 1f)]
    public float deadZone = 0f;

    /// <summary>
    /// Whether the bullet time may follow the stick. The tutorial keeps it off until its bullet
    /// time lesson.
    /// </summary>
    public bool isBulletTime = true;

    /// <summary>
    /// The options JoystickSettingPopupPanel keeps in Global (joystickFixedPosition,
    /// joystickHideDPad), read again by ChangeFixedPosition and ChangeHideDPad.
    /// </summary>
    public bool fixedPosition;
    public bool hideDPad;

    private const string AXIS_HORIZONTAL = "Horizontal";
    private const string AXIS_VERTICAL = "Vertical";
    private const int k_NoPointer = int.MinValue;
    private const int k_DefaultSensitivity = 2;
    /// <summary>
    /// Each sensitivity step above the default shortens the drag needed for full input by this part
    /// of the radius, and each step below lengthens it: 0 gives 1.4, 2 gives 1, 4 gives 0.6.
    /// </summary>
    private const float k_SensitivityRangeStep = 0.2f;
    private const float k_MinSensitivityRangeRate = 0.2f;

    private bool m_Interactable;
    private bool m_IsShown = true;
    private bool m_IsLeftControl = true;
    private int m_Sensitivity = k_DefaultSensitivity;
    private Vector2 m_JoystickPosition;
    private Vector2 m_WeaponButtonPosition;
    private int m_PointerId = k_NoPointer;
    private Vector2 m_Input = Vector2.zero;

    public float Horizontal { get { return m_Input.x; } }
    public float Vertical { get { return m_Input.y; } }
    public Vector2 Direction { get { return m_Input; } }

    public bool isPressed { get { return m_PointerId != k_NoPointer; } }

    /// <summary>
    /// Input is taken only while true; turning it off also lets go of the stick.
    /// </summary>
    public bool interactable
    {
        get { return m_Interactable; }
        set
        {
            m_Interactable = value;
            if (!value)
            {
                Reset();
            }
        }
    }

    private void Awake()
    {
        m_JoystickPosition = MetaData.defaultJoystickPosition;
        m_WeaponButtonPosition = MetaData.defaultWeaponPosition;
        // Registers both axes, so UserController finds them before the first touch.
        SetAxes(Vector2.zero);
    }

    /// <summary>
    /// Reads every setting and lets go of the stick. StageManager calls it once per stage, before
    /// it turns input on.
    /// </summary>
    public void Init()
    {
        ChangeHandControl();
        ChangeJoystickPosition();
        ChangeFixedPosition();
        ChangeSensitivity();
        ChangeHideDPad();
        Reset();
    }

    public void Show(bool show)
    {
        m_IsShown = show;
        if (!show)
        {
            Reset();
        }
        RefreshDPadVisible();
        weaponButtonsTransform.gameObject.SetActive(show);
    }

    /// <summary>
    /// Lets go of the stick: no input, the handle centred, the d-pad back at its saved position.
    /// </summary>
    public void Reset()
    {
        m_PointerId = k_NoPointer;
        m_Input = Vector2.zero;
        SetAxes(m_Input);
        handle.anchoredPosition = Vector2.zero;
        background.anchoredPosition = m_JoystickPosition;
    }

    public void SetActivePrimaryWeapon(bool active)
    {
        primaryWeaponButtonObject.SetActive(active);
        primaryWeaponButtonEmptyImageObject.SetActive(!active);
    }

    public void SetActiveSecondaryWeapon(bool active)
    {
        secondaryWeaponButtonObject.SetActive(active);
        secondaryWeaponButtonEmptyImageObject.SetActive(!active);
    }

    #region Settings
    /// <summary>
    /// Left-hand control (also when the key was never saved) mirrors the weapon buttons on X, as
    /// JoystickSettingWeaponButton does; the buttons are flipped back so their icons still read the
    /// right way.
    /// </summary>
    public void ChangeHandControl()
    {
        m_IsLeftControl = !PlayerPrefs.HasKey(MetaData.IsLeftControlSetting) || PlayerPrefs.GetInt(MetaData.IsLeftControlSetting) == 1;

        Vector3 scale = m_IsLeftControl ? new Vector3(-1f, 1f, 1f) : Vector3.one;
        weaponButtonsTransform.localScale = scale;
        primaryWeaponButtonObject.transform.localScale = scale;
        secondaryWeaponButtonObject.transform.localScale = scale;
    }

    /// <summary>
    /// The saved positions already carry the hand side (the settings mirror them when it changes);
    /// each axis without a saved value keeps the MetaData default.
    /// </summary>
    public void ChangeJoystickPosition()
    {
        m_JoystickPosition = ReadPosition(MetaData.JoystickButtonXSetting, MetaData.JoystickButtonYSetting, MetaData.defaultJoystickPosition);
        m_WeaponButtonPosition = ReadPosition(MetaData.JoystickWeaponButtonXSetting, MetaData.JoystickWeaponButtonYSetting, MetaData.defaultWeaponPosition);

        weaponButtonsTransform.anchoredPosition = m_WeaponButtonPosition;
        // A d-pad under a finger stays there until it is let go.
        if (!isPressed)
        {
            background.anchoredPosition = m_JoystickPosition;
        }
    }

    public void ChangeFixedPosition()
    {
        fixedPosition = Global.Instance.joystickFixedPosition;
        // A floating d-pad that is held keeps its place; it goes back to the saved spot on release.
        if (fixedPosition && !isPressed)
        {
            background.anchoredPosition = m_JoystickPosition;
        }
    }

    /// <summary>
    /// A hidden d-pad still steers; only its image is off.
    /// </summary>
    public void ChangeHideDPad()
    {
        hideDPad = Global.Instance.joystickHideDPad;
        RefreshDPadVisible();
    }

    public void ChangeSensitivity()
    {
        m_Sensitivity = PlayerPrefs.HasKey(MetaData.PlayerJoystickUserPrefsKey) ? PlayerPrefs.GetInt(MetaData.PlayerJoystickUserPrefsKey) : k_DefaultSensitivity;
    }

    private static Vector2 ReadPosition(string keyX, string keyY, Vector2 defaultPosition)
    {
        Vector2 position = defaultPosition;
        if (PlayerPrefs.HasKey(keyX))
        {
            position.x = PlayerPrefs.GetFloat(keyX);
        }
        if (PlayerPrefs.HasKey(keyY))
        {
            position.y = PlayerPrefs.GetFloat(keyY);
        }
        return position;
    }

    private void RefreshDPadVisible()
    {
        background.gameObject.SetActive(m_IsShown && !hideDPad);
    }
    #endregion

    #region Touch
    /// <summary>
    /// One finger steers at a time; a second touch is ignored until the first is let go. A
    /// floating d-pad moves under the finger, so the touch itself gives no input.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!m_Interactable || isPressed)
        {
            return;
        }

        m_PointerId = eventData.pointerId;
        if (!fixedPosition)
        {
            // The canvas is a screen overlay: world and screen positions are the same.
            background.position = new Vector3(eventData.position.x, eventData.position.y, background.position.z);
        }
        OnDrag(eventData);
    }

    /// <summary>
    /// Input is the offset from the d-pad centre over the travel radius, capped at length 1; e.g.
    /// with a 100-wide d-pad, default sensitivity and handleRange 1, a finger 25 units right of
    /// the centre gives (0.5, 0).
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if (!m_Interactable || !isPressed || eventData.pointerId != m_PointerId)
        {
            return;
        }

        float radius = GetTravelRadius();
        Vector2 center = RectTransformUtility.WorldToScreenPoint(null, background.position);
        float scale = background.lossyScale.x != 0f ? Mathf.Abs(background.lossyScale.x) : 1f;
        Vector2 input = (eventData.position - center) / (radius * scale);

        if (input.magnitude < deadZone)
        {
            input = Vector2.zero;
        }
        else if (input.magnitude > 1f)
        {
            input = input.normalized;
        }

        m_Input = input;
        handle.anchoredPosition = input * radius;
        SetAxes(m_Input);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isPressed || eventData.pointerId != m_PointerId)
        {
            return;
        }
        Reset();
    }

    private float GetTravelRadius()
    {
        float rate = Mathf.Max(k_MinSensitivityRangeRate, 1f + (k_DefaultSensitivity - m_Sensitivity) * k_SensitivityRangeStep);
        float radius = background.sizeDelta.x * 0.5f * handleRange * rate;
        return radius > 0f ? radius : 1f;
    }

    private static void SetAxes(Vector2 input)
    {
        CrossPlatformInputManager.SetAxis(AXIS_HORIZONTAL, input.x);
        CrossPlatformInputManager.SetAxis(AXIS_VERTICAL, input.y);
    }
    #endregion
}

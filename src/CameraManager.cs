using UnityEngine;

/// <summary>
/// 카메라 무빙 및 연출
/// </summary>
public class CameraManager : SceneSingleton<CameraManager>
{
	public Transform cameraParent;
    //==============================
    // Serializable Fields
    //==============================
    #region Serializable Fields
    public int targetWidth = 640; // Round result of calculations to match pixel size and avoiding 'jittering'
	public float pixelsToUnits = 100f; // Width of the target in pixels in relation to it's width in world units

	public float moveDampingTime = 0.5f; // 이동 시 감속 시간
	public float zoomDampingTime = 0.5f; // 줌 인/아웃 시 감속 시간

	public float lookAheadFactor = 10f; // 캐릭터 바라보는 쪽 보여질 거리 계수
	public float lookAheadReturnSpeed = 1.5f; // 캐릭터가 바라보는 쪽이 변경인 경우 되돌아오는 속도 계수
	public float lookAheadMoveThreshold = 0.01f; // 캐릭터가 바라보는 쪽 보정을 위한 기준 입력 값

	public bool IsInsideBoundary = true;
    #endregion Serializable Fields
    //==============================
    // 상수
    //==============================
    #region Const
    private const float Dying_ZoomRate = 0.87f;
    private const float Dying_ZoomDamping = 0.26f;
    private const float Original_ZoomRate = 1f;
    private const float Original_ZoomDamping = 0.02f;
    private const float DieEffect_Saturation = 0.4f;
    public const float k_BulletTimeMinSaturation = 0.365f;
    #endregion
    //==============================
    // 맵 최대 최소 값 변수
    //==============================
    #region
    private float boundaryMaxY;
    private float boundaryMinY;
    private float boundaryMinX;
    private float boundaryMaxX;
    private Vector2 boundarySize;
    private Vector3 boundaryCenter;
    #endregion
    //==============================
    // Property
    //==============================
    #region Property
    /// <summary>
    /// 카메라 타겟트랜스폼
    /// </summary>
    public Transform targetTransform { get; set; }
	public float originalOrthographicSize { get; private set; }
    #endregion Property
    /// <summary>
    /// 가져온 카메라
    /// </summary>
    private Camera m_Camera;
	public Camera mainCamera { get { return m_Camera; } }
    /// <summary>
    /// 카메라 애니메이션 효과
    /// </summary>
	private Animator animator;
    /// <summary>
    /// 맵 애니메이션
    /// </summary>
	private Animator MapAnimator;
    /// <summary>
    /// 카메라 시작 포지션
    /// </summary>
    private Vector3 originalCameraParentPosition;
    /// <summary>
    /// 실제 값 현재 포지션
    /// </summary>
	private Vector3 destPosition;
    private Vector3 followVelocity;
    private float destOrthographicSize;
    /// <summary>
    /// 현재 적용 중인 이동 / 줌 감속 시간
    /// </summary>
    private float currentMoveDampingTime;
    private float currentZoomDampingTime;
    /// <summary>
    /// 줌인 줌아웃을 위한 계산
    /// </summary>
    private float zoomVelocity;
    /// <summary>
    /// 플레이어 오브젝트
    /// </summary>
	private GameObject playerObject;
    private float originalShakeTimerAmount;

    /// <summary>
    /// 현재 카메라 뷰의 코너 포지션
    /// </summary>
    private Vector3 MapMinPosition;
    private Vector3 MapMaxPosition;

    /// <summary>
    /// 카메라 Offset
    /// </summary>
    private Vector3 cachedPosition;
    private float defaultOffSetY;
    private Vector3 lookAheadTargetPosition;
    private Vector3 lookAheadDirection;
    private bool isInit;
    //==============================
    // 쉐이크 관련 변수
    //==============================
    #region 쉐이크 관련
    /// <summary>
    /// 흔들기 간격 타이머
    /// </summary>
	private float shakeTimerLimit;
    /// <summary>
    /// 흔들기 간격
    /// </summary>
	private float shakeSpeedInterval;
	private float shakeIntensity;
	private float originalShakeIntensity;
    /// <summary>
    /// 흔들기 남은 시간
    /// </summary>
	private float shakeTimer = 0f;
    /// <summary>
    /// 시간에 따라 흔들림 정도 감소
    /// </summary>
    private bool isShrink;
    #endregion

    //==============================
    //Init
    //==============================
    #region Init
    private void Awake()
	{
		//하이어라키의 카메라 컴포넌트 참조
		m_Camera = GetComponent<Camera>();
		animator = GetComponent<Animator>();
		// The map animator sits on the parent object.
		MapAnimator = transform.parent.GetComponent<Animator>();
		m_GrayscaleEffect = GetComponent<UnityStandardAssets.ImageEffects.Grayscale>();
		m_noiseAndScratches = GetComponent<UnityStandardAssets.ImageEffects.NoiseAndScratches>();
		m_colorCorrectCurves = GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
		m_Glitch = GetComponent<Colorful.Glitch>();
		//카메라의 비율
		int pixelsOrg = Mathf.RoundToInt((float)targetWidth/Screen.width*Screen.height); 
		// Orthographic size is half the view height in world units. Example: targetWidth 640 on a
		// 1920x1080 screen gives 360 pixels high, so size = 360 / 200 = 1.8.
		m_Camera.orthographicSize = pixelsOrg / (pixelsToUnits * 2f);
		originalCameraParentPosition = cameraParent.position;
		originalOrthographicSize = m_Camera.orthographicSize;
		// The camera starts disabled and stays that way until SetCameraActive(true) is called.
		SetCameraActive(false);
		defaultOffSetY = 1f;
		isInit = false;
	}
	/// <summary>
	/// 초기화
	/// </summary>
	public void Init()
	{
		// Update does nothing until this is set.
		isInit = true;
		//맵 최대 최소 값 참조
		Bounds bounds = SceneSingleton<StageManager>.Instance.mapBounds;
		boundaryMaxY = bounds.max.y;
		boundaryMinY = bounds.min.y;
		boundaryMinX = bounds.min.x;
		boundaryMaxX = bounds.max.x;
		boundarySize = bounds.size;
		boundaryCenter = bounds.center;
		//Set
		playerObject = SceneSingleton<StageManager>.Instance.playerObject;
		targetTransform = playerObject.transform;
		cameraParent.position = originalCameraParentPosition;
		destPosition = cameraParent.position;
		followVelocity = Vector3.zero;
		currentMoveDampingTime = moveDampingTime;
		currentZoomDampingTime = zoomDampingTime;
		lookAheadTargetPosition = targetTransform.position;
		lookAheadDirection = Vector3.zero;
		cachedPosition.y = defaultOffSetY;
		// Keeps the camera's starting z distance from the target so the follow position never
		// changes depth.
		cachedPosition.z = (cameraParent.position - targetTransform.position).z;
		m_Camera.orthographicSize = originalOrthographicSize;
		// 1 keeps the original zoom; Zoom() stores the reciprocal of the rate here.
		destOrthographicSize = 1;
		shakeTimer = 0f;
		shakeTimerLimit = 0f;
		//카메라 시작 코너 값
		MapMaxPosition = m_Camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
		MapMinPosition = m_Camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
		camConerMaxPos = MapMaxPosition;
		camConerMinPos = MapMinPosition;
		//기본으로 경고효과 끄고 애니메이션 비활성화
		SetGrayscaleActive(false); Animation_Deactive();
	}
    #endregion
    //==============================
    // Set Value
    //==============================
    #region Set
    public void SetDefaultOffSetY(float offsetY)
	{
		defaultOffSetY = offsetY;
		cachedPosition.y = defaultOffSetY;
	}
    #endregion
    //==============================
    // Get Value
    //==============================
    #region Get
    /// <summary>
    /// conner 적용된 뷰 포지션 최소 값
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCameraViewMinRect()
	{
		return m_Camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
	}
	/// <summary>
	/// conner 적용된 뷰 포지션 최대 값
	/// </summary>
	/// <returns></returns>
	public Vector3 GetCameraViewMaxRect()
	{
		return m_Camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
	}
    #endregion
    //==============================
    // Update
    //==============================
    #region Update
    void Update()
    {
		//초기화 되지 않았다면 리턴
		if(!isInit)
		{
			return;
		}
		// Damp the field of view size.
		float orthographicSize = Mathf.SmoothDamp(m_Camera.orthographicSize, originalOrthographicSize * destOrthographicSize,
			                         ref zoomVelocity, currentZoomDampingTime);
		// Assign the size to the camera.
		m_Camera.orthographicSize = orthographicSize;
		// If there is no target, make the camera look at nothing.
		if(targetTransform == null)
			return;
		// Only if the follow target has changed position...
		if((targetTransform.position - lookAheadTargetPosition).sqrMagnitude > lookAheadMoveThreshold * lookAheadMoveThreshold)
		{
			// ...change the look ahead amount towards the velocity.
			lookAheadDirection = lookAheadFactor * (targetTransform.position - lookAheadTargetPosition);
		}
		else
		{
			// ...change the look ahead amount back towards zero.
			lookAheadDirection = Vector3.MoveTowards(lookAheadDirection, Vector3.zero, Time.deltaTime * lookAheadReturnSpeed);
		}
		// Store the target position so that the velocity can be calculated.
		lookAheadTargetPosition = targetTransform.position;
		// Create a destination for each axis.
		Vector3 destPosition = targetTransform.position + lookAheadDirection + cachedPosition;
		// Damps from the last clamped position, not from the raw target, so boundary correction
		// carries into the next frame's smoothing.
		Vector3 newPosition = Vector3.SmoothDamp(this.destPosition, destPosition, ref followVelocity, currentMoveDampingTime);
		//Camera Current NextCorner Pos
		ToMoveCamConerPos(newPosition, orthographicSize);
		//Map Boundary
		if(IsInsideBoundary)
			this.destPosition = newPosition + CorrectCameraBoundaryPosition(newPosition);
		else
			this.destPosition = newPosition;
		cameraParent.position = this.destPosition;
		SetShake();
	}
	private void ToMoveCamConerPos(Vector3 newPosition, float newOrthographicSize)
	{
		// Scales the corner offsets captured in Init by the current zoom, so
		// MapMinPosition/MapMaxPosition follow the view as it zooms. This relies on
		// camConerMinPos/MaxPos having been measured while the parent sat at
		// originalCameraParentPosition at the original size.
		MapMinPosition = newPosition + (camConerMinPos - originalCameraParentPosition) * (newOrthographicSize / originalOrthographicSize);
		MapMaxPosition = newPosition + (camConerMaxPos - originalCameraParentPosition) * (newOrthographicSize / originalOrthographicSize);
	}
	private Vector3 CorrectCameraBoundaryPosition(Vector3 newPosition)
	{
		Vector3 correctionPosition = Vector3.zero;
		Vector3 cameraViewRange = MapMaxPosition - MapMinPosition;
		// When the map is wider than the view, only the overshooting edge is pushed back inside.
		// Otherwise the view cannot fit, so it is centered on the map instead.
		if(boundarySize.x > cameraViewRange.x)
		{
			// Only one side is corrected per axis. Since the view is narrower than the map here,
			// both edges cannot be out at once.
			if(MapMinPosition.x < boundaryMinX)
			{
				correctionPosition += (Vector3.right * (boundaryMinX - MapMinPosition.x));
			}
			else if(MapMaxPosition.x > boundaryMaxX)
			{
				correctionPosition += (Vector3.right * (boundaryMaxX - MapMaxPosition.x));
			}
		}
		else
		{
			correctionPosition += (Vector3.right * (boundaryCenter.x - newPosition.x));
		}
		if(boundarySize.y > cameraViewRange.y)
		{
			if(MapMinPosition.y < boundaryMinY)
			{
				correctionPosition += (Vector3.up * (boundaryMinY - MapMinPosition.y));
			}
			else if(MapMaxPosition.y > boundaryMaxY)
			{
				correctionPosition += (Vector3.up * (boundaryMaxY - MapMaxPosition.y));
			}
		}
		else
		{
			correctionPosition += (Vector3.up * (boundaryCenter.y - newPosition.y));
		}
		return correctionPosition;
	}
	/// <summary>
	/// 쉐이크 설정 값
	/// </summary>
	private void SetShake()
	{
		// Shake offsets only this transform's local position, while following moves cameraParent,
		// so the two don't fight.
		if(shakeTimer <= 0f)
			return;
		// A new random offset is picked every shakeSpeedInterval seconds instead of every frame.
		if(shakeTimerLimit <= 0f)
		{
			// reset the shake timer limit with the speed interval
			shakeTimerLimit = shakeSpeedInterval;
			// initial the shake timer limit if it is a shrink mode
			if(isShrink)
				shakeIntensity = originalShakeIntensity * shakeTimer / originalShakeTimerAmount;
			// apply shake effect
			transform.localPosition = (Vector3)Random.insideUnitCircle * shakeIntensity;
		}
		else
		{
			shakeTimerLimit -= Time.deltaTime;
		}
		// reduce shake timer amount
		if(shakeTimer < float.MaxValue)
		{
			shakeTimer -= Time.deltaTime;
		}
		// reset original if timer is expired
		if(shakeTimer <= 0f)
		{
			transform.localPosition = Vector3.zero;
		}
    }
    /// <summary>
    /// 쉐이크 다운온리
    /// </summary>
    /// <param name="time"></param>
    /// <param name="intensity"></param>
    public void ShakeDown(float time, float intensity)
	{
		// Starts from an upward offset, and the doubled-and-a-half interval holds it longer before
		// random shaking begins.
		transform.localPosition = new Vector3(0, intensity * 2.5f);
		Shake(time, intensity);
		// Must come after Shake(), which resets shakeTimerLimit to zero.
		shakeTimerLimit = shakeSpeedInterval * 2.5f;
	}
    /// <summary>
    /// 쉐이크 멈춤
    /// </summary>
    public void StopShake()
	{
		shakeTimer = 0;
		transform.localPosition = Vector3.zero;
	}
	/// <summary>
	/// 쉐이크 흔들기
	/// </summary>
	/// <param name="time"></param>
	/// <param name="intensity"></param>
	/// <param name="interval"></param>
	/// <param name="isShrink"></param>
	public void Shake(float time, float intensity, float interval = 0.017f, bool isShrink = true)
	{
		originalShakeIntensity = intensity;
		shakeIntensity = intensity;
		originalShakeTimerAmount = time;
		shakeTimer = time;
		shakeSpeedInterval = interval;
		shakeTimerLimit = 0f;
		this.isShrink = isShrink;
	}
	public void Shake(float time)
	{
		// The duration is also used as the intensity.
		Shake(time, time, 0.017f, true);
	}
    #endregion
    //==============================
    // Target Move / Zoom Set
    //==============================
    #region Target Move / Zoom Set
    public void ChangeTarget(Transform targetTransform, float moveDampingTime = 0.5f, float offsetY = 0)
	{
		// The offset resets to the default first, so offsets from earlier calls don't accumulate.
		cachedPosition.y = defaultOffSetY;
		cachedPosition.y += offsetY;
		EnemyController enemyController = targetTransform.GetComponent<EnemyController>();
		// For enemies, the camera follows their dedicated cameraTargetTransform instead of their
		// root transform.
		this.targetTransform = enemyController == null ? targetTransform : enemyController.cameraTargetTransform;
		// Uses the chosen target's position, so the first Update measures motion from the
		// transform it actually follows.
		lookAheadTargetPosition = this.targetTransform.position;
		currentMoveDampingTime = moveDampingTime;
	}
	public void Zoom(float zoomRate, float zoomDampingTime = 0.5f)
	{
		// A rate above 1 zooms in. Dying_ZoomRate 0.87 gives a size about 1.15 times larger, which
		// widens the view. A rate of zero gives infinity.
		destOrthographicSize = 1 / zoomRate;
		currentZoomDampingTime = zoomDampingTime;
	}
	public void ZoomIn_BulletTime()
	{
		Zoom(Dying_ZoomRate, Dying_ZoomDamping);
		SetSaturationActive(true);
	}
	public void ZoomOut_BulletTime()
	{
		Zoom(1, Original_ZoomDamping);
		SetSaturationActive(false);
	}
    #endregion
    //==============================
    // Shader
    //==============================
    #region Shader
    public void SetCameraActive(bool value)
	{
		m_Camera.enabled = value;
	}
	UnityStandardAssets.ImageEffects.Grayscale m_GrayscaleEffect;
	UnityStandardAssets.ImageEffects.NoiseAndScratches m_noiseAndScratches;
	UnityStandardAssets.ImageEffects.ColorCorrectionCurves m_colorCorrectCurves;
	Colorful.Glitch m_Glitch;
	public void SetGrayscaleActive(bool value)
	{
		//헬멧 스크린 컬러 모드인 경우 
		if(HelmetEffectManager.Instance.ScreenGraycale())
		{
			value = true;
		}
		m_GrayscaleEffect.enabled = value;
	}
	public void SetDieEffectActive()
	{
		m_Glitch.enabled = true;
		m_noiseAndScratches.enabled = true;
		SetSaturationActive(true);
		SetSaturationValue(DieEffect_Saturation);
		animator.enabled = true;
	}
	public void SetDieEffectDeactive()
	{
		m_Glitch.enabled = false;
		m_noiseAndScratches.enabled = false;
		SetSaturationActive(false);
		animator.enabled = false;
	}
	public void SetSaturationActive(bool isActive)
	{
		m_colorCorrectCurves.enabled = isActive;
	}
	public void SetSaturationValue(float value)
	{
		m_colorCorrectCurves.saturation = value;
	}
	public void Animation_Deactive()
	{
		// The idle trigger is set before the animator is disabled, so it takes effect once the
		// animator is re-enabled.
		MapAnimator.SetTrigger(MetaData.Idle);
		MapAnimator.enabled = false;
	}
	public void Animation_ShootingMapIdle()
	{
		MapAnimator.enabled = true;
		MapAnimator.SetTrigger(MetaData.Idle);
	}
	public void Animation_ElevatorMapUp()
	{
		MapAnimator.enabled = true;
		MapAnimator.SetTrigger(MetaData.MapAnimTrigger_Up);
	}
	public void Animation_ElevatorMapStay()
	{
		MapAnimator.enabled = true;
		MapAnimator.SetTrigger(MetaData.MapAnimTrigger_Stay);
	}
	public void Animation_ElevatorMapClose()
	{
		MapAnimator.enabled = true;
		MapAnimator.SetTrigger(MetaData.Close);
	}
    #endregion

    private Vector3 camConerMaxPos;
    private Vector3 camConerMinPos;
    //==============================
    // Gizmos
    //==============================
    #region Gizmos
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.white;

        // Draw a 0.2 sized sphere at the minimum corner of the camera view.
        Gizmos.DrawWireSphere(MapMinPosition, 0.2f);
        // Draw a 0.2 sized sphere at the maximum corner of the camera view.
        Gizmos.DrawWireSphere(MapMaxPosition, 0.2f);

        // Draw a 0.2 sized sphere at the position of the next target.
        if (targetTransform != null)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(targetTransform.position + lookAheadDirection + cachedPosition,
                0.2f);
        }
    }

    public void OnDrawGizmos()
    {
        // The fixed green frame is 6.8266664 by 10.24 world units. 10.24 is 1024 pixels at 100
        // pixels per unit.
        float fHorizonHalfSize = 3.4133332f;
        Gizmos.color = Color.green;
        Gizmos.DrawLine(new Vector3(-fHorizonHalfSize, -5.12f, 0f), new Vector3(fHorizonHalfSize, -5.12f, 0f));

        Gizmos.DrawLine(new Vector3(-fHorizonHalfSize, -5.12f, 0f), new Vector3(-fHorizonHalfSize, 5.12f, 0f));

        Gizmos.DrawLine(new Vector3(fHorizonHalfSize, 5.12f, 0f), new Vector3(-fHorizonHalfSize, 5.12f, 0f));

        Gizmos.DrawLine(new Vector3(fHorizonHalfSize, 5.12f, 0f), new Vector3(fHorizonHalfSize, -5.12f, 0f));


        var cam = GetComponent<Camera>();
        Gizmos.color = Color.blue;
        // Shows the live view size. Width is the height times the aspect ratio.
        Gizmos.DrawWireCube(transform.position, new Vector3(cam.orthographicSize * cam.aspect * 2, cam.orthographicSize * 2, 0f));
    }
    #endregion
}

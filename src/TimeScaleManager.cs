/*
 * Runs slow motion as a three-state machine driven by Update. In Normal the bar refills by
 * unscaled time times bulletTimeIncreaseRate unless the game is paused. In FadeIn and FadeOut the
 * time scale follows fadeInCurve or fadeOutCurve at fadeTime while the bar drains, and an empty
 * bar returns to Normal. StartFadeIn, StartFadeOut and StartNormalTime switch state and trigger
 * the camera zoom, sound and weapon hooks. bulletTimeEnable gates everything and is set by Init.
 */
using UnityEngine;

public class TimeScaleManager : SceneSingleton<TimeScaleManager> {

	public enum State{ Normal, FadeIn, FadeOut}
	public AnimationCurve fadeInCurve, fadeOutCurve;

	public ColorController colorController;
	public BulletTimeBar bulletTimeBar;

	public AudioClip fadeInClip, fadeOutClip;

	State state;
	public float bulletTime = 5f;
	public float bulletTimeIncreaseRate = 0.6f;
	float increasedBulletTime;
	float fadeTime;

	float fadeOutTime;
	float fadeOutMinimumTimeScale;

	bool bulletTimeEnable;

	const float minimumDecreaseBulletTime = 1f;
	const float k_DefaultFixedDeltaTime = 0.02f;
	const float maximumDeltaTime = 0.5f;

	void Awake()
	{	
		// fadeOutTime is the last key's time and ends FadeOut; the first key's value is the lower
		// end of the saturation mapping.
		fadeOutTime = fadeOutCurve[fadeOutCurve.length - 1].time;
		fadeOutMinimumTimeScale = fadeOutCurve[0].value;

		bulletTimeEnable = false;
	}

	public void OnValidate()
	{
		// RefreshFixedDeltaTime scales from the 0.02 constant, so a project timestep that differs
		// from it would be replaced.
		if(Time.fixedDeltaTime != k_DefaultFixedDeltaTime)
			Debug.LogError("k_DefaultFixedDeltaTime != Time.fixedDeltaTime : current fixdedDeltaTime = " + Time.fixedDeltaTime);
	}

	void Update()
	{
		if (!bulletTimeEnable)
			return;

		if (state == State.Normal) {
			//충전
			if (!SceneSingleton<StageManager>.Instance.pauseGame) {
				bulletTimeBar.IncreaseBulletTime (Time.unscaledDeltaTime * bulletTimeIncreaseRate);
			}
			return;
		} else {
			if(state == State.FadeIn)
			{
				//차오르는화면 & 차오르면 슬로우
				SetTimeScaleAndBackColor(fadeInCurve.Evaluate(fadeTime));

				DecreaseBulletTimeBarAndChangeState();
			}else if(state == State.FadeOut)
			{
				//빠져나가는화면 & 빠져나가면 정지
				if(fadeTime > fadeOutTime)
				{
					StartNormalTime();
				}else{
					SetTimeScaleAndBackColor(fadeOutCurve.Evaluate(fadeTime));
					DecreaseBulletTimeBarAndChangeState();
				}
			}
		}
		// Unscaled time lets the curves progress at real speed however far timeScale drops; Normal
		// returns before this line, so fadeTime stays frozen there.
		fadeTime+= Time.unscaledDeltaTime;
	}

	void DecreaseBulletTimeBarAndChangeState()
	{
		// A long frame is capped, so a 2-second hitch drains only 0.5 from the bar.
		bulletTimeBar.DecreaseBulletTime(Mathf.Min(maximumDeltaTime, Time.unscaledDeltaTime));
		if(bulletTimeBar.bulletTime <= 0)
		{
			StartNormalTime();
		}
	}

	public void StartFadeIn()
	{
		// A fade-in requested during a fade-out is ignored until the state returns to Normal.
		if(state == State.FadeOut)
		{
			return;
		}

		// At least 1 unit of bar is required, so a bar at 0.8 cannot start slow motion.
		if(minimumDecreaseBulletTime > bulletTimeBar.bulletTime || (!bulletTimeEnable) || SceneSingleton<StageManager>.Instance.pauseGame)
		{
			return;
		}

		state = State.FadeIn;
		fadeTime = 0f;

		SceneSingleton<CameraManager>.Instance.ZoomIn_BulletTime();

		SoundManager.Instance.PlaySteadyEffect(fadeInClip);
		SoundManager.Instance.SetLowPassFilter(true);

		SceneSingleton<WeaponManager>.Instance.OnBulletTime();

		Global.Instance.IncreaseLog("BulletTime", 1,string.Empty);
	}

	public void StartFadeOut()
	{
		if(state != State.FadeIn || !bulletTimeEnable )
		{
			return;
		}
		state = State.FadeOut;
		fadeTime = 0f;

		SceneSingleton<CameraManager>.Instance.ZoomOut_BulletTime();
		
		SoundManager.Instance.PlaySteadyEffect(fadeOutClip);
		SoundManager.Instance.SetLowPassFilter(false);

		SceneSingleton<WeaponManager>.Instance.OnEndBulletTime();
	}

	public void StartNormalTime()
	{
		state = State.Normal;
		SetTimeScaleAndBackColor(1f);

		SceneSingleton<CameraManager>.Instance.ZoomOut_BulletTime();
		
		SoundManager.Instance.PlaySteadyEffect(fadeOutClip);
		SoundManager.Instance.SetLowPassFilter(false);

		SceneSingleton<WeaponManager>.Instance.OnEndBulletTime();
	}

	void SetTimeScaleAndBackColor(float value)
	{
		Time.timeScale = value;
		RefreshFixedDeltaTime();

		colorController.SetAlpha(1f - value);
		// The source range runs from fadeOutMinimumTimeScale to 1 and the target range from 0.3650
		// to 1, so full speed gives saturation 1.
		float saturation = Utils.MapInterval(value, fadeOutMinimumTimeScale, 1f, 0.3650f, 1f);
		SceneSingleton<CameraManager>.Instance.SetSaturationValue(saturation);
	}

	public static void RefreshFixedDeltaTime()
	{
		// Physics steps keep pace with game time: a timeScale of 0.25 gives 0.005, and 0 gives 0.
		Time.fixedDeltaTime = k_DefaultFixedDeltaTime * Time.timeScale;
	}

	public void SetTimeBarAlpha(float value)
	{
		bulletTimeBar.SetAlpha(value);
	}

	/// <summary>
	/// PlayBulletTime only re-enables the feature; PlayTime is what restores timeScale to 1.
	/// </summary>
	public void StopBulletTime()
	{
		StopTime();
		bulletTimeEnable = false;
	}

	public void StopTime()
	{
		Time.timeScale = 0;
		RefreshFixedDeltaTime();
	}

	public void PlayBulletTime()
	{
		bulletTimeEnable = true;
	}

	public void PlayTime()
	{
		Time.timeScale = 1f;
		RefreshFixedDeltaTime();
	}

	public bool interactable
	{
		get { return bulletTimeEnable; }
		set { bulletTimeEnable = value; 
			// Disabling during a fade returns to normal time at once instead of leaving time
			// slowed.
			if(state != State.Normal && !bulletTimeEnable)
			{
				StartNormalTime();
			}
		}
	}

	public void Init()
	{
		colorController.Init();

		state = State.Normal;
		SetTimeScaleAndBackColor(1f);

		SceneSingleton<CameraManager>.Instance.ZoomOut_BulletTime();

		// The maximum and current bar both take the helmet-adjusted duration, so the bar starts
		// full.
		increasedBulletTime = HelmetEffectManager.Instance.GetIncreasedBulletTime(bulletTime);

		bulletTimeBar.maxBulletTime = increasedBulletTime;
		bulletTimeBar.bulletTime = increasedBulletTime;

		bulletTimeEnable = true;
	}
}

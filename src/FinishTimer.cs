/*
 * Counts down 21 seconds from each enable, shows the remaining time as "0:SS", and starts the win
 * result once it runs out or when OnStartGameResult is called directly.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class FinishTimer : MonoBehaviour
{
	public Text timerText;
	private float _currentTime;
	private bool _isResultStarted;
	private StringBuilder _timerStringBuilder;
	private const float _DEFAULT_TIME = 21f;
	private const float _MAX_DELTA_TIME = 0.5f;

	private void OnEnable()
	{
		_currentTime = 0f;
		_isResultStarted = false;
	}

	private void Update()
	{
		if (_isResultStarted)
		{
			return;
		}
		if (_currentTime >= _DEFAULT_TIME)
		{
			OnStartGameResult();
		}
		else
		{
			// Each frame adds at most 0.5 s, so a 2-second hitch shortens the countdown by only
			// 0.5 s.
			_currentTime += Mathf.Min(0.5f, Time.unscaledDeltaTime);
		}
		SetTimerText();
	}

	private void SetTimerText()
	{
		// The value is truncated: after 0.3 s it shows 0:20, and after the full 21 s the final
		// update shows 0:00.
		int num = (int)(_DEFAULT_TIME - _currentTime);
		_timerStringBuilder.Length = 0;
		_timerStringBuilder.Append("0:");
		_timerStringBuilder.Append(num.ToString("00"));
		timerText.text = _timerStringBuilder.ToString();
	}

	public void OnStartGameResult()
	{
		_isResultStarted = true;
		StageManager.Instance.StartWinResult();
	}

	private void Awake()
	{
		_timerStringBuilder = new StringBuilder();
	}
}

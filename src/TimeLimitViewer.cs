/*
 * Shows a stage clock driven by StageScoreManager's floored play time. Init decides once, from the
 * stage's missions, whether a time limit applies. On normal difficulty the clock counts up;
 * otherwise it counts down from the mission's limit and shows the fail text once the limit is
 * passed. Show turns it on and starts updates, Update redraws only when the whole-second value
 * changes, and EndStage shows the cleared background and medal if play time stayed within the
 * limit. In boss-rush mode the clock instead shows the current level.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Text;

public class TimeLimitViewer : MonoBehaviour {
	public Image bgImage;
	public Sprite failBg;
	public Sprite cleardBg;
	public Text text;
	public Text timeResultText;
	public float redColorTime = 10f;

	public int maxTime = 3600;

	public GameObject medalObject;

	private StringBuilder m_stringBuilder = new StringBuilder();

	private float m_countTime;
	private bool m_initTimeLimit;
	private bool m_timeLimit;
	/// <summary>
	/// Stays -1 until a limit mission is found; EndStage compares play time against it.
	/// </summary>
	private int m_totalTime = -1;
	private int m_currTotalTime;
	private bool m_updatePlayTime;
	private bool m_normalVisible;

	public void Init(StageInfo stageInfo) {
		// Only the first call scans missions; later calls just hide the viewer and the medal.
		if(!m_initTimeLimit) {
			m_timeLimit = false;

			if(!Global.Instance.isBossRushMode) {
				var missionPool = stageInfo.missionId;
				// A stage with a previous stage takes its missions from that stage instead.
				if(!string.IsNullOrEmpty(stageInfo.previousStageID))	missionPool = GameData.Instance.m_dicStage[stageInfo.previousStageID].missionId;

				m_normalVisible = Global.Instance.IsNormalDifficulty();

				foreach(var missionID in missionPool) {
					var missionType = GameData.Instance.m_dicMission[missionID].category;

					// A previous-stage time-limit mission applies on any difficulty, and a plain
					// time-limit mission applies only off normal difficulty; the first match wins
					// and its improvementValue becomes the limit.
					if((!string.IsNullOrEmpty(stageInfo.previousStageID) && missionType == "PrevStageTimeLimit") || (!m_normalVisible && missionType == "TimeLimit")) {
						m_totalTime = GameData.Instance.m_dicMission[missionID].improvementValue;
						m_timeLimit = true;
						text.color = Color.white;
						break;
					}
				}
			}
			
			m_initTimeLimit = true;
		}
		gameObject.SetActive(false);
		medalObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () {
		if(!m_timeLimit || !m_updatePlayTime)	return;

		m_stringBuilder.Length = 0;
		if(m_normalVisible) {
			m_currTotalTime = Singleton<StageScoreManager>.Instance.GetPlayTimeToFloor();
			// The count-up stops for good once the last shown value reaches maxTime.
			if(m_countTime >= maxTime) {
				m_updatePlayTime = false;
				return;
			}
			if(m_countTime == m_currTotalTime)	return;
			m_countTime = m_currTotalTime;
		}
		else {
			// Remaining seconds: a 90-second limit after 75 seconds of play gives 15.
			m_currTotalTime = m_totalTime - Singleton<StageScoreManager>.Instance.GetPlayTimeToFloor();
			// Once the limit is passed the countdown stops and swaps the clock for the fail text.
			if(m_currTotalTime < 0) {
				m_currTotalTime = 0;
				m_updatePlayTime = false;
				bgImage.sprite = failBg;
				timeResultText.gameObject.SetActive(true);
				text.gameObject.SetActive(false);
				timeResultText.text = GameData.Instance.texts["GamePlay_TimeLimitFail"];
				return;
			}
			if(m_countTime == m_currTotalTime)	return;

			// This is an exact match, so the text turns red when the countdown hits redColorTime
			// and stays red until Show resets it.
			if(m_currTotalTime == redColorTime) {
				text.color = Color.red;
			}
			m_countTime = m_currTotalTime;
		}


		// Formats as minutes:seconds, so 75 becomes 01:15.
		m_stringBuilder.Append((m_currTotalTime / 60).ToString("00"));
		m_stringBuilder.Append(":");
		m_stringBuilder.Append((m_currTotalTime % 60).ToString("00"));

		text.text = m_stringBuilder.ToString();
	}

	public void EndStage() {
		// A countdown that already failed or a viewer that was never shown has stopped updating,
		// so neither earns the medal.
		if(m_timeLimit && m_updatePlayTime && Singleton<StageScoreManager>.Instance.GetPlayTimeToFloor() <= m_totalTime) {
			if(!m_normalVisible) {
				timeResultText.gameObject.SetActive(true);
				text.gameObject.SetActive(false);
				timeResultText.text = GameData.Instance.texts["GamePlay_TimeLimitClear"];
			}
			bgImage.sprite = cleardBg;
			medalObject.SetActive(true);
			medalObject.GetComponent<Animator>().enabled = true;
		}
		m_updatePlayTime = false;
	}

	public void Show(bool visible) {
		if(Global.Instance.isBossRushMode) {
			text.text = string.Format(GameData.Instance.texts["BossRushStageView"], BossRushManager.Instance.currentLevel);
			text.color = Color.white;
		
			gameObject.SetActive(visible);
			return;
		}
		
		gameObject.SetActive(visible && m_timeLimit);
		// Updates run only while the viewer is actually active.
		m_updatePlayTime  = gameObject.activeSelf;

		text.gameObject.SetActive(true);
		timeResultText.gameObject.SetActive(false);
		text.color = Color.white;
		// -1 never matches a shown value, so the Update call below redraws immediately.
		m_countTime = -1;
		if(m_updatePlayTime)	Update();
	}
}

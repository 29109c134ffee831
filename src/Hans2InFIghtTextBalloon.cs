/*
 * Shows one message at a local position for a set time, then hides itself. Init sets the text,
 * lifetime and position and activates the balloon. Update counts down, and LateUpdate puts back
 * the stored position each frame and clamps the world y so the balloon stays inside the camera
 * view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hans2InFIghtTextBalloon : MonoBehaviour
{
	public Text				balloonText;
	public float			topoffsetY = -1f;

	float 					m_RemainLifeTime;
	RectTransform			m_TextBalloonRectTransform;
	Vector3					m_Position;

	void Awake()
	{
		m_TextBalloonRectTransform = gameObject.GetComponent<RectTransform>();
	}

	public void Init(Vector3 position, string message, float lifeTime)
	{
		balloonText.text = message;
		m_RemainLifeTime = lifeTime;

		transform.localPosition	= position;
		m_Position				= position;

		gameObject.SetActive(true);
	}

	void Update()
	{
		m_RemainLifeTime	-= Time.deltaTime;
		if(m_RemainLifeTime < 0)
		{
			gameObject.SetActive(false);
		}
	}

	void LateUpdate()
	{
		transform.localPosition = m_Position;

		// 말풍선이 화면을 벗어나지 않게 설정
		Vector3 minRect		= CameraManager.Instance.GetCameraViewMinRect();
		Vector3 maxRect		= CameraManager.Instance.GetCameraViewMaxRect();

		// The height is converted from pixels to units: 100 px at 100 pixelsToUnits gives 1 unit
		// of margin at each edge, and the top is shifted further by topoffsetY.
		minRect.y			+= m_TextBalloonRectTransform.sizeDelta.y / CameraManager.Instance.pixelsToUnits;
		maxRect.y			-= m_TextBalloonRectTransform.sizeDelta.y * 1 / CameraManager.Instance.pixelsToUnits;
		maxRect.y			+= topoffsetY;

		Vector3 temp		= transform.position;
		temp.y				= Mathf.Min(maxRect.y, temp.y);
		temp.y				= Mathf.Max(minRect.y, temp.y);
		transform.position	= temp;
	}
}

/*
 * Animates a sound-wave image for a set duration, picking a random sprite about every 0.08 seconds
 * of unscaled time, then resting on the first sprite. The hacked flag switches both the wave
 * sprites to the red set and the side light sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundWave : MonoBehaviour {
	public Sprite[] soundWaveSpriteArray;
	public Sprite[] redSoundWaveSpriteArray;

	public Image rightLightImage;
	public Sprite normalRightLightSprite;
	public Sprite hackedRightLightSprite;

	private Image m_image;
	private float m_time;
	private float m_elapsedTime;
	private float m_deltaTime;
	private bool m_hacked;

	private const float MAGIC_TIME = 0.08f;

	void Awake() {
		m_hacked = false;
		m_image = GetComponent<Image>();
	}

	/// <summary>
	/// Restarts the animation; a time of zero or less shows the resting sprite at once.
	/// </summary>
	public void SetTime(float time) {
		m_time = time;
		m_elapsedTime = 0f;
		m_deltaTime = 0f;
	}

	public void SetHackedColor() {
		m_hacked = true;
		rightLightImage.sprite = hackedRightLightSprite;
	}

	public void SetNormalColor() {
		m_hacked = false;
		rightLightImage.sprite = normalRightLightSprite;
	}

	// Update is called once per frame
	void Update () {
		if(m_elapsedTime < m_time) {
			// Unscaled time keeps the wave moving even when the time scale is zero.
			m_elapsedTime += Time.unscaledDeltaTime;
			m_deltaTime += Time.unscaledDeltaTime;

			if(m_deltaTime >= MAGIC_TIME) {
				m_deltaTime = 0f;

				// The flag is read on every pick, so a color change during the animation takes
				// effect at the next sprite swap.
				if(m_hacked) {
					m_image.sprite = redSoundWaveSpriteArray[Random.Range(0, redSoundWaveSpriteArray.Length)];
				}
				else {
					m_image.sprite = soundWaveSpriteArray[Random.Range(0, soundWaveSpriteArray.Length)];
				}
			}
		}
		else {
			if(m_hacked) {
				m_image.sprite = redSoundWaveSpriteArray[0];
			}
			else {
				m_image.sprite = soundWaveSpriteArray[0];
			}
		}
	}
}

/*
 * Draws an enemy HP gauge that splits max HP into one to four stacked layers, each shown as one
 * bar width. Init captures max HP and sets up empty bars. SetFillMax lets Update animate the gauge
 * up to full. DecreaseHp then updates the current HP and redraws, and a following bar trails down
 * behind the upper bar. Heavy hits start a short decaying shake of the upper and hit bars, which
 * Update steps until StopShake puts them back at their rest positions.
 */
using UnityEngine;
using UnityEngine.UI;


public class HpBar : MonoBehaviour {

	// ====
	[SerializeField]
	public Color[] lineColorArray;
	[SerializeField]
	public RectTransform upperHpRectTransform;
	[SerializeField]
	public RectTransform lowerHpRectTransform;
	[SerializeField]
	public RectTransform followingHpRectTransform;
	[SerializeField]
	public RectTransform hitRectTransform;
	[SerializeField]
	public GameObject damgedBlinkObject;
	[SerializeField]
	public Text enemyNameText;

	// ====
	private CanvasGroup canvasGroup;

	private float maxHp = 100.0f;
	private float hp = 100.0f;
	private float displayHp;
	private const float DisplayHpDecreasePerSecond = 1500.0f;
	private bool fillMax;

	private float partMaxHp;
	private float partDisplayHp;
	private float followingPartDisplayHp;

	private float upperHpWidth;
	private float hitBarWidth;

	private Image hitImage;
	private Image upperHpImage;
	private Image lowerHpImage;

	private Color beginEnemyNameColor;

	// shake
	private const float ShakeIntensity = 0.5f;
	private float shakeIntensity;
	private const float ShakeDuration = 0.2f;
	private float shakeDuration;
	private float shakeWaveInterval;
	private float shakeWaveTime;

	private Vector3 beginUpperBarPosition;
	private Vector3 beginHitBarPosition;
	
	// ==================== const
	private const float ShakeDamageThreshold = 500.0f;
	private const float ShakeIntensityRate = 1.5f;
	private const float ShakeWaveInterval = 0.017f;
	private const float hitBarMinWidth = 30.0f;

	private const float Hp10000 = 10000.0f;
	private const float Hp20000 = 20000.0f;
	private const float Hp30000 = 30000.0f;

	// ==================== 



	// ==================== Awake & Init
	// ----------
	private void Awake() {
		// GetComponent is used, so the CanvasGroup must sit on this same object. The bar widths
		// read here are taken as the full-width sizes that later values are mapped onto.
		canvasGroup = GetComponent<CanvasGroup>();
		
		upperHpWidth = upperHpRectTransform.rect.size.x;
		hitBarWidth = hitRectTransform.rect.size.x;

		hitImage = hitRectTransform.GetComponent<Image>();
		upperHpImage = upperHpRectTransform.GetComponent<Image>();
		lowerHpImage = lowerHpRectTransform.GetComponent<Image>();

		// These rest positions are where StopShake returns the bars, and they are the base the
		// shake offsets are added to.
		beginUpperBarPosition = upperHpRectTransform.localPosition;
		beginHitBarPosition = hitRectTransform.localPosition;


		// The starting color is kept so VisibleEnemyName(true) can restore it after the name was
		// hidden with Color.clear.
		beginEnemyNameColor = enemyNameText.color;
	}



	// ----------
	public void Init(int maxHp, bool hideEnemyName) {
		this.maxHp = maxHp;
		hp = this.maxHp;

		// Display values start at zero, so the bars draw empty until SetFillMax's animation in
		// Update raises them.
		displayHp = 0.0f;

		followingPartDisplayHp = 0.0f;

		partDisplayHp = 0.0f;

		SetPartMaxHp();

		fillMax = false;

		SetHpBar();

		SetFollowingHpBar();

		StopShake();

		damgedBlinkObject.SetActive(false);

		if (hideEnemyName) {
			VisibleEnemyName(false);
		}
	}

	/// <summary>
	/// Picks the layer count from max HP. For example, 25000 falls under Hp30000, giving 3 layers
	/// and partMaxHp ≈ 8333.33. The int count is promoted, so this is float division.
	/// </summary>
	private void SetPartMaxHp() {
		int maxPart = 0;
		if (maxHp < Hp10000) {
			maxPart = 1;
		} else if (maxHp < Hp20000) {
			maxPart = 2;
		} else if (maxHp < Hp30000) {
			maxPart = 3;
		} else {
			maxPart = 4;
		}

		partMaxHp = maxHp / maxPart;
	}




	// ==================== game
	// ----------
	// ---------- animation
	public void ResetDisplayHp() {
		lowerHpRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0.0f);
		upperHpRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0.0f);
		hitRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, hitBarMinWidth);

		followingHpRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 0.0f);
	}


	// ----------
	public void DecreaseHp(float value) {
		// Damage is clamped at zero. The blink object turns on once HP falls to half of one layer
		// or less.
		hp -= value;

		if (hp < 0.0f) {
			hp = 0.0f;
			damgedBlinkObject.SetActive(false);
		} else if (hp <= (partMaxHp * 0.5f)) {
			damgedBlinkObject.SetActive(true);
		}

		// ==========
		displayHp = hp;

		// Reduces HP to what is left in the current layer. For example, hp 18000 with partMaxHp
		// 8333.33 gives floor(2.16)=2, so 18000 − 16666.67 = 1333.33.
		partDisplayHp = hp;
		if (hp > partMaxHp) {
			partDisplayHp -= Mathf.FloorToInt(hp / partMaxHp) * partMaxHp;
		}

		fillMax = false;
		SetHpBar();

		// Only hits of 500 or more shake the bars, with an amplitude of 1.5 times the upper bar's
		// height.
		if (ShakeDamageThreshold <= value) {
			Shake(upperHpRectTransform.rect.size.y * ShakeIntensityRate);
		}
	}


	// ----------
	public void SetHpBar() {
		if (maxHp <= 0.0f) {
			return;
		}

		if (partMaxHp <= 0.0f) {
			return;
		}

		// The layer index is the current layer number, at least 1. For example, displayHp 18000
		// with partMaxHp 8333.33 gives ceil(2.16)=3, so the upper bar uses color 3 and the lower
		// bar color 2. As long as displayHp stays at most maxHp, lineColorArray needs at least
		// layer count + 1 entries.
		int uppperIndex = Mathf.Max (1, Mathf.CeilToInt (displayHp / partMaxHp));

		upperHpImage.color = lineColorArray [uppperIndex];
		lowerHpImage.color = lineColorArray [uppperIndex - 1];

		// The lower bar always spans the full width in the previous layer's color, so it shows
		// behind the shrinking upper bar.
		lowerHpRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, upperHpWidth);
		upperHpRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Utils.MapInterval(partDisplayHp, 0.0f, partMaxHp, 0.0f, upperHpWidth));
		hitRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Utils.MapInterval(partDisplayHp, 0.0f, partMaxHp, hitBarMinWidth, hitBarWidth));
	}


	// ----------
	public void SetFollowingHpBar() {
		if (maxHp <= 0.0f) {
			return;
		}

		followingHpRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, Utils.MapInterval(followingPartDisplayHp, 0.0f, partMaxHp, 0.0f, upperHpWidth));
	}


	/// <summary>
	/// Only sets the flag; Update does the filling over later frames.
	/// </summary>
	public void SetFillMax() {
		fillMax = true;
	}



	// ==================== view
	// ----------
	public void SetAlpha(float value) {
		canvasGroup.alpha = value;
	}


	// ----------
	public void SetEnemyName(string enemyName) {
		enemyNameText.text = enemyName;
	}


	// ==================== shake
	// ----------
	public void Shake(float intensity) {
		shakeIntensity = intensity;
		// Update skips shaking while fillMax is set, so a shake started during the fill plays only
		// after the fill ends.
		shakeWaveTime = intensity;

		shakeDuration = ShakeDuration;
		
		shakeWaveInterval = 0.0f;

		hitImage.enabled = true;
	}

	
	// ----------
	public void StopShake() {
		shakeDuration = 0.0f;
		shakeWaveInterval = 0.0f;

		upperHpRectTransform.localPosition = beginUpperBarPosition;
		hitRectTransform.localPosition = beginHitBarPosition;

		hitImage.enabled = false;
	}



	// ==================== update
	// ----------
	private void Update() {
		// ----------
		if (fillMax) {
			// ---------- full hp
			float newDisplayHp = Time.deltaTime * maxHp * ShakeIntensity;
			// Adds half of max HP each second, so a fill takes about 2 seconds whatever the max.
			// partDisplayHp drops back to 0 each time it passes one layer, so the upper bar sweeps
			// once per layer.
			displayHp += newDisplayHp;
			partDisplayHp += newDisplayHp;

			if (partDisplayHp >= partMaxHp) {
				partDisplayHp = 0.0f;
			}

			// At full HP the values are clamped and the following bar jumps to full, so it does
			// not trail behind the refill.
			if (displayHp >= maxHp) {
				displayHp = maxHp;
				partDisplayHp = partMaxHp;

				followingPartDisplayHp = partDisplayHp;
				fillMax = false;
			}

			SetHpBar();

		} else {
			// ---------- following display hp
			if (partDisplayHp < followingPartDisplayHp) {
				// The trailing bar falls 1500 HP per second until it reaches the current layer
				// value. When it is not above that value, it snaps to it.
				followingPartDisplayHp -= Time.deltaTime * DisplayHpDecreasePerSecond;
				
				if (followingPartDisplayHp < 0.0f) {
					followingPartDisplayHp = 0.0f;
				}

				SetFollowingHpBar();

			} else {
				followingPartDisplayHp = partDisplayHp;
			}

			// ---------- damaged shake
			if (shakeDuration > 0.0f) {
				SetShake();
			}
		}
	}


	// ----------
	private void SetShake() {
		if (shakeWaveInterval <= 0.0f) {
			shakeWaveInterval = ShakeWaveInterval;
			// The amplitude shrinks in step with the time left. It starts at shakeIntensity and
			// falls linearly to 0 over 0.2 s. A new random offset inside a circle is picked about
			// every 0.017 s.
			shakeWaveTime = shakeIntensity * shakeDuration / ShakeDuration;

			Vector3 shakePosition = (Vector3)UnityEngine.Random.insideUnitCircle * shakeWaveTime;
			
			upperHpRectTransform.localPosition = beginUpperBarPosition + shakePosition;
			hitRectTransform.localPosition = beginHitBarPosition + shakePosition;

		} else {
			shakeWaveInterval -= Time.deltaTime;
		}

		shakeDuration -= Time.deltaTime;
		if (shakeDuration <= 0.0f) {
			StopShake();
		}
	}



	// ----------
	public void VisibleEnemyName(bool value) {
		enemyNameText.color = value ? beginEnemyNameColor : Color.clear;
	}

}

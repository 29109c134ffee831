/*
 * A web projectile that flies along its animation curve and then either traps the player or fades
 * out. On touching a player who is neither webbed nor invincible, it stops, marks the player,
 * starts screen-touch input and zooms the camera. The trap ends after enough touches, on the
 * player's death or when the stage stops playing, and the web then fades. An untouched, stopped
 * web waits lifeTime seconds before fading, and it deactivates once alpha reaches zero.
 */
using UnityEngine;

public class HelgaSpiderWeb : AnimationCurveProjectile
{
	public AudioClip catchClip;
	public int touchCountForEscape = 20;
	public float lifeTime = 15.0f;
	public SpriteRenderer bodySpriteRenderer;
	public float disappearSpeed = 2.0f;
	public float cameraZoomRate = 1.2f;

	private float currentLifeTime;
	private bool meltAway;
	private int currentTouchCount = 0;
	private Player target;
	private Color color = Color.white;
	
	protected override void PostInit()
	{
		base.PostInit();
		target = null;
		meltAway = false;
		currentLifeTime = lifeTime;
		// PostInit resets alpha because a pooled web may come back fully faded.
		color.a = 1;
		bodySpriteRenderer.color = color;
	}

	protected override void Update()
	{
		base.Update();
		// Fading, trap checks and the lifetime countdown run only while m_Move is false.
		if (m_Move == false)
		{
			if (meltAway)
			{
				// At the default disappearSpeed of 2, alpha falls from 1 to 0 in half a second.
				color.a -= disappearSpeed * Time.deltaTime;
				bodySpriteRenderer.color = color;
				if (color.a <= 0)
					gameObject.SetActive(false);
			}
			else if (target != null)
			{
				if (target.IsDead() || SceneSingleton<StageManager>.Instance.isPlaying == false)
					FinishTouchMode();
			}
			else
			{
				currentLifeTime -= Time.deltaTime;
				if (currentLifeTime <= 0)
					meltAway = true;
			}
		}
	}

	protected override void OnArrivedGoal()
	{
		base.OnArrivedGoal();
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// A web that is fading, or that already holds a player, ignores further contacts.
		if (SceneSingleton<StageManager>.Instance.gameState != StageManager.GameState.Playing || meltAway || target != null)
			return;

		if(other.isActiveAndEnabled && other.CompareTag("Player"))
		{			
			// The web stops on any player contact, even when the catch below is refused. A refused
			// web stays where it is and then counts down its lifetime.
			m_Move = false;
			target = other.GetComponentInParent<Player>();
			if(target != null && target.inSpiderWeb == false && target.invincible == false)
			{					
				currentTouchCount = 0;
				target.inSpiderWeb = true;
				SceneSingleton<StageManager>.Instance.StartScreenTouch(OnScreenTouch, false);
				Singleton<StageScoreManager>.Instance.AddSpiderWebCount();
				Singleton<StageScoreManager>.Instance.ToString();
				SceneSingleton<CameraManager>.Instance.ChangeTarget(target.transform, 0.5f, 0);
				SceneSingleton<CameraManager>.Instance.Zoom(cameraZoomRate, 0.5f);
				SceneSingleton<TimeScaleManager>.Instance.interactable = false;
				SoundManager.Instance.PlayEffect(catchClip);
			}
			else
			{
				target = null;
			}
		}
	}

	public void MakeAsSmallSpiderWeb(Vector3 scale)
	{
		// PostInit runs first so the small web starts fully opaque with a fresh lifetime. Setting
		// m_Move to false makes it sit still at once.
		PostInit();
		transform.localScale = scale;
		transform.localRotation = Quaternion.identity;
		m_Move = false;
	}

	private void FinishTouchMode()
	{
		meltAway = true;
		SceneSingleton<StageManager>.Instance.EndScreenTouch();
		target.inSpiderWeb = false;
		SceneSingleton<TimeScaleManager>.Instance.interactable = true;
		target = null;
	}

	private void OnScreenTouch()
	{
		// Each touch counts once, so at the default of 20 the twentieth touch frees the player.
		if (++currentTouchCount >= touchCountForEscape)
		{
			FinishTouchMode();
		}
	}
}

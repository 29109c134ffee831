/*
 * Drives the player character: capped multi-jumps, landing resets, collisions with tagged objects
 * and a blinking grace period after an obstacle hit. WitchIdol calls Init at game start,
 * UpdateGame every frame, Jump on button presses and Reset after a fall, and this class calls back
 * into WitchIdol on falls, hits, bombs and items. Every animator trigger goes through SetTrigger,
 * which skips repeats and locks the animation once Hit is set, until OnFinishHit unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class Sachika : MonoBehaviour
{
	public AudioClip jumpClip;
	public AudioClip doubleJumpClip;
    public WitchIdol witchidol;
    public SpriteRenderer bodySprite;

    private Animator m_Animator;
    private Rigidbody2D m_Rigidbody;
    private bool m_IsInvincible = false;
    private int m_CurrentTrigger;
    private int m_CurrentJumpCount;
    private int m_JumpMaxCount;
    private Vector3 m_JumpPower = Vector3.zero;
    private Vector3 m_InitialPosition;
    private int m_BlankCount;
    private float m_BlankElaseTime;
    public float blankInterval = 0.07f;
    public int blankCount = 14;
    private Color m_BlankColor = new Color(1f, 1f, 10f, 0.3f);

	void Awake()
	{
        m_Animator = GetComponent<Animator>();
        m_Rigidbody = GetComponent<Rigidbody2D>();
        m_InitialPosition = transform.localPosition;
	}

    public void Init(float sachikaJumpPower, int jumpMaxCount)
    {
        m_JumpPower.y = sachikaJumpPower;
        m_JumpMaxCount = jumpMaxCount;

        m_CurrentJumpCount = 0;
        m_IsInvincible = false;
        SetTrigger(MetaData.Idle);
        PlayPhysics();
    }

    public bool UpdateGame()
    {
        // Dropping below local y -0.8 counts as a fall: WitchIdol restarts the course, physics
        // freezes, and returning false keeps the world from scrolling this frame.
        if (transform.localPosition.y < -0.8f)
        {
            witchidol.ReStart();
            StopPhysics();
            return false;
        }

        if (m_BlankCount > 0)
        {
            // Elapsed time only grows in frames without a tick, and each tick subtracts one
            // interval, so ticks stay roughly one interval apart.
            if (m_BlankElaseTime >= blankInterval)
            {
                m_BlankCount--;
                // Odd counts show m_BlankColor and even counts show white, so reaching zero always
                // leaves the sprite white.
                bodySprite.color = (m_BlankCount % 2 != 0) ? m_BlankColor : Color.white;
                m_BlankElaseTime -= blankInterval;
            }
            else
            {
                m_BlankElaseTime += Time.deltaTime;
            }
        }
        // True lets WitchIdol move tiles and otakus, so the world holds still while invincible
        // after a hit.
        return !m_IsInvincible;
    }

    void StartHitBlankMode()
    {
        // Two ticks make one blink cycle: with blankCount 14 and interval 0.07 that is 28 ticks,
        // about two seconds. Starting elapsed time at the interval makes the first tick land on
        // the next update.
        m_BlankCount = blankCount * 2;
        m_BlankElaseTime = blankInterval;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.isActiveAndEnabled == false)
        {
            return;
        }
        // Obstacles only register once blinking has ended, so one hit cannot repeat while
        // flashing. During the blink, an obstacle contact falls through to the other tag checks
        // and matches none of them.
        if (m_BlankCount == 0 && collision.gameObject.CompareTag("Obstacle"))
        {
            m_IsInvincible = true;
            StartHitBlankMode();
            witchidol.HitToObstacle();
            SetTrigger(MetaData.Hit);
        }
        else if (collision.gameObject.CompareTag("Bomb"))
        {
            SetTrigger(MetaData.Idle);
            witchidol.ReStart();
            StopPhysics();
        }
        else if (collision.gameObject.CompareTag("Item"))
        {
            witchidol.AddJewelScore();
            // Deactivating the item stops the same jewel from scoring twice.
            collision.gameObject.SetActive(false);
        }
    }

    public void PlayPhysics()
    {
        m_Rigidbody.simulated = true;
    }

    public void StopPhysics()
    {
        m_Rigidbody.simulated = false;
    }

    public void Reset()
    {
        m_IsInvincible = false;
        bodySprite.color = Color.white;
        m_BlankCount = 0;
        PlayPhysics();
        ResetPosition();
        m_CurrentJumpCount = 0;
        // Clearing velocity keeps the old fall speed from carrying into the respawn.
        m_Rigidbody.velocity = Vector2.zero;
        SetTrigger(MetaData.Idle);
    }

    public void ResetPosition()
    {
        transform.localPosition = m_InitialPosition;
    }

    public void Run()
    {
        SetTrigger(MetaData.Magical_Sosho_Trigger_Run);
    }

	public void Jump()
	{
        // With a max of 2, counts 0 and 1 allow a jump, and a third press is ignored until Landed
        // sets the count back to zero.
        if (m_CurrentJumpCount >= m_JumpMaxCount)
        {
            return;
        }
        if (m_CurrentJumpCount == 0)
        {
			SoundManager.Instance.PlayEffect(jumpClip);
        }
        else
        {
			SoundManager.Instance.PlayEffect(doubleJumpClip);
        }
        m_CurrentJumpCount++;
        // Zeroing velocity first gives every jump the same height whatever the current fall speed.
        // The z of m_JumpPower is dropped when it becomes a 2D force.
        m_Rigidbody.velocity = Vector2.zero;
        m_Rigidbody.AddForce(m_JumpPower);		
        SetTrigger(MetaData.Jump);
	}

	public void Landed()
	{
		// Ground contacts while already running are ignored, so Run is not retriggered on every
		// touch.
		if (m_CurrentJumpCount == 0)
		{
			return;
		}
		m_CurrentJumpCount = 0;
		Run();
	}

	void SetTrigger(int newTrigger)
	{
		// Once Hit is current, every later trigger, Idle from Reset included, is blocked until
		// OnFinishHit clears it.
		if (m_CurrentTrigger == newTrigger || m_CurrentTrigger == MetaData.Hit)
		{
			return;
		}
        m_CurrentTrigger = newTrigger;
        m_Animator.SetTrigger(m_CurrentTrigger);
		if (m_CurrentTrigger != MetaData.Hit)
		{
			m_IsInvincible = false;
		}
	}

	public void OnFinishHit()
	{
		m_IsInvincible = false;
		// -1 matches no trigger, so the Run that follows is not taken for a repeat.
		m_CurrentTrigger = -1;
		Run();
	}
}

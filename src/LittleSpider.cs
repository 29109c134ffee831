/*
 * A small spider that first plays its provoke state, then walks through FollowMove toward the goal
 * given to Init. It dies when it arrives or when it touches the player, whom it hits for 1000. Its
 * small-web animation event asks the controller for a web at its current position. Finishing the
 * death hides the spider and plays the die sound.
 */
using UnityEngine;

public class LittleSpider : MovingObject
{
	public AudioClip dieClip;
	public Animator animator;
	public FollowMove followMove;

	private LittleSpiderController m_Controller;

	public void Init(LittleSpiderController controller, Vector3 goalPosition)
	{
		m_OriginalPosition = transform.position;
		Init();
		CancelReservedState();
		SetState(State.Provoke, true);
		m_Controller = controller;
		followMove.secondFixedTargetPosition = goalPosition;
		// FollowMove moves at the spider's m_Speed and reports arrival to OnArrivedGoalPosition,
		// which ignores the priority flag.
		followMove.Init(m_Speed, OnArrivedGoalPosition,0.01f);
	}

	private void OnArrivedGoalPosition(bool isPriorityTarget)
	{
		SetState(State.Die, false);
	}

	public override void OnFinishProvoke()
	{
		base.OnFinishProvoke();
		SetState(State.Move, false);
	}

	protected override void StartMove()
	{
		base.StartMove();
		m_Animator.SetTrigger(MetaData.Move);
		followMove.isFollow = true;
	}

	public void OnMakeSmallSpiderWeb()
	{
		m_Controller.MakeSmallSpiderWeb(transform.position);
	}

	protected override void StartDie()
	{
		base.StartDie();
		// Following stops as soon as dying starts, so the spider does not drift during its death
		// animation.
		followMove.isFollow = false;
	}

	public override void OnFinishDie()
	{
		base.OnFinishDie();
		gameObject.SetActive(false);
		SoundManager.Instance.PlayEffectNoOverlap(dieClip, 0.5f);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player") && other.isActiveAndEnabled)
		{
			var player = other.GetComponentInParent<BaseObject>();
			if (player != null)
			{
				player.OnHit(new HitInfo(1000, transform.position));
				SetState(State.Die, false);
			}
		}
	}
}

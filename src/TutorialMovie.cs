/*
 * Drives a tutorial demo. The Move or Attack trigger is set on the cached Animator to play a clip,
 * and each direction-taking method passes its call straight to the linked TutorialPlayer. Most
 * methods exist in pairs with identical bodies under two names.
 */
using UnityEngine;

public class TutorialMovie : MonoBehaviour
{
	public TutorialPlayer tutorialPlayer;

	private Animator cachedAnimator;

	private void Awake()
	{
		// The Animator is only cached here, so the trigger methods need an Animator on the same
		// GameObject and cannot run before Awake.
		cachedAnimator = GetComponent<Animator>();
	}

	public void PlayMoveAnimation()
	{
		cachedAnimator.SetTrigger(MetaData.Move);
	}

	public void PlayAttackAnimation()
	{
		cachedAnimator.SetTrigger(MetaData.Attack);
	}

	public void OnPlayerMove(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Move(direction);
	}

	public void OnPlayerInit(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Init(direction);
	}

	public void OnPlayerIdle(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Idle(direction);
	}

	public void OnPlayerAttack(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Attack(direction);
	}

	public void TriggerMoveAnimation()
	{
		cachedAnimator.SetTrigger(MetaData.Move);
	}

	public void MovePlayer(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Move(direction);
	}

	public void TriggerAttackAnimation()
	{
		cachedAnimator.SetTrigger(MetaData.Attack);
	}

	public void InitPlayer(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Init(direction);
	}

	public void IdlePlayer(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Idle(direction);
	}

	public void AttackPlayer(TutorialPlayer.Direction direction)
	{
		tutorialPlayer.Attack(direction);
	}
}

/*
 * A ball that waits for its start animation, then reflects off a shrunken map box with a fixed
 * ceiling and starts dying after a set number of bounces, playing a sound on each one.
 */
using UnityEngine;

public class RotoersBallProjectile : Projectile
{
	public AudioClip boundClip;
	public Animator animator;
	
	private const float k_MapTopBoundary = 1.7f;
	private Bounds mapBound;
	public float boundReduce = 0.8f;
	private int m_BounceCount;
	private int m_BounceGoalCount;

	public void Init(Vector3 position, float speed, float angle, int bounceCount)
	{
		m_BounceGoalCount = bounceCount;
		// The base Init takes angle before speed.
		Init(position, angle, speed, 0, true, 0);
	}
	
	
	public override void PostInit()
	{
		base.PostInit();
		mapBound = SceneSingleton<StageManager>.Instance.mapBounds;
		// A negative Expand shrinks the box, so 0.8 moves each side in by 0.4.
		mapBound.Expand(-boundReduce);
		m_BounceCount = 0;
		animator.SetTrigger(MetaData.Idle);
		isEnableMove = false;
	}
	
	public void OnFinishStart()
	{
		animator.SetTrigger(MetaData.TriggerStart);
		isEnableMove = true;
	}
	
	protected override void Update ()
	{
		if(isEnableMove == false)
		{
			return;
		}
		// At most one axis flips per frame, and only while moving outward past an edge, so a ball
		// already heading back is not flipped again.
		if(forward.x < 0 && mapBound.min.x > transform.position.x ||
			forward.x > 0 && mapBound.max.x < transform.position.x)
		{
			IncreaseBounceCount();
			forward.x = -forward.x;
		}
		else if(forward.y < 0 && mapBound.min.y > transform.position.y ||
			forward.y > 0 && k_MapTopBoundary < transform.position.y)
		{			
			IncreaseBounceCount();
			forward.y = -forward.y;
		}
		base.Update();
	}
	
	protected override void StartDie()
	{
		isEnableMove = false;
		animator.SetTrigger(MetaData.destroy1);
	}
	
	private void IncreaseBounceCount()
	{
		SoundManager.Instance.PlayEffect(boundClip);
		m_BounceCount++;
		// A goal of 1 or less dies on the first bounce.
		if (m_BounceCount >= m_BounceGoalCount)
		{
			StartDie();
		}
	}
}

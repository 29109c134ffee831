/*
 * Steps a target index through the child transforms of a group, one position per call, so that
 * another component can read where to move next. Init must run after Awake, which allocates the
 * list and the pattern buffer. Init rebuilds the list from the group's children in hierarchy order
 * and resets every counter. Each GoNextTargetPos call then advances the index under the chosen
 * wrap mode. In Loop mode, an optional bool pattern can switch direction after each full cycle.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointMove : MonoBehaviour 
{
	public enum WrapMode
	{
		Loop,
		PingPong,
		CampForever
	}
	
	public enum Direction
	{
		Forward, //Right
		Backward, //Left
	}


	public Transform movePositionGroup; //Purpose: Group container of position transforms 

	public WrapMode wrapMode;
	public Direction direction;			

	public Transform[] attackPosList;

	//Internal
	const int k_MaxLoopParrenArray = 10;
	/// <summary>
	/// Size of the loop pattern buffer; Init copies at most this many entries and drops the rest.
	/// </summary>
	const int k_MaxLoopBackwardCount = 5;

	List<Transform> m_MovePositionTransformList;
	bool[] m_LoopPatternArray;

	Direction m_CurrentDirection;
	int m_TargetIndex;

	/// <summary>
	/// Counts steps taken. In Loop mode a multiple of the position count marks a finished cycle,
	/// and in CampForever mode only steps that actually moved are counted.
	/// </summary>
	int m_LoopCnt;
	int m_CurrentCycleCnt;
	int m_LoopPatternArrayLen;
	int m_CurrentLoopPatternArrayIndex;
	//-------------------------------------


	void Awake()
	{
		m_MovePositionTransformList = new List<Transform>(k_MaxLoopParrenArray);
		m_LoopPatternArray = new bool[k_MaxLoopBackwardCount];
	}


	public Vector3 targetPos
	{
		get
		{
			// Needs Init with at least one child in the group, otherwise the list index is out of
			// range.
			return m_MovePositionTransformList[m_TargetIndex].position;
		}
	}

	public int targetIndex
	{
		get
		{
			return m_TargetIndex;
		}
	}

	public int attackPositionIndex
	{
		get
		{
			if (attackPosList == null || attackPosList.Length == 0)
				return -1;


			for (int i = 0; i < attackPosList.Length; ++i)
			{
				// Compares by reference and returns the slot of the current target in
				// attackPosList, or -1 when it is not an attack position.
				if (m_MovePositionTransformList[m_TargetIndex] == attackPosList[i])
					return i;
			}

			return -1;
		}
	}


	public void Init(int targetIndex = 0, bool[] loopPatternArray = null)
	{
		m_TargetIndex = targetIndex;
		m_CurrentDirection = direction;
		m_LoopCnt = 0;
		m_CurrentCycleCnt = 0;
		m_LoopPatternArrayLen = 0;
		m_CurrentLoopPatternArrayIndex = 0;
		
		if (loopPatternArray != null)
		{
			if (loopPatternArray.Length > k_MaxLoopBackwardCount)
				Debug.LogWarning("Must: loopPatternArray.Length <= k_MaxLoopParrenArray");

			m_LoopPatternArrayLen = Mathf.Min(k_MaxLoopBackwardCount, loopPatternArray.Length);

			for (int i = 0; i < m_LoopPatternArrayLen; ++i)
			{
				m_LoopPatternArray[i] = loopPatternArray[i];
			}
			// The first pattern entry sets the starting direction, with true meaning Forward, and
			// overrides the inspector direction.
			m_CurrentDirection = m_LoopPatternArray[0] ? Direction.Forward : Direction.Backward;
		}

		m_MovePositionTransformList.Clear();

		if (movePositionGroup)
		{
			for (int i = 0; i < movePositionGroup.childCount; ++i)
			{
				m_MovePositionTransformList.Add(movePositionGroup.GetChild(i));
			}
		}
	}

	public void GoNextTargetPos()
	{
		// With zero or one position there is nowhere to move, so the index and counters stay
		// unchanged.
		if (m_MovePositionTransformList.Count <= 1)
			return;
		
		if (wrapMode == WrapMode.Loop)
		{
			if ( m_CurrentDirection == Direction.Forward )
			{
				if (m_TargetIndex >= m_MovePositionTransformList.Count - 1)
				{
					m_TargetIndex = 0;
				}
				else
				{
					m_TargetIndex++;
				}
			}
			else
			{
				if (m_TargetIndex <= 0)
				{
					m_TargetIndex = m_MovePositionTransformList.Count - 1;
				}
				else
				{
					m_TargetIndex--;
				}
			}

			++m_LoopCnt;

			// Example: with four positions and pattern {true, false}, the fourth step ends a
			// cycle, the pattern index moves to 1, and the next four steps run Backward.
			if (m_LoopCnt % m_MovePositionTransformList.Count == 0)
			{
				m_CurrentCycleCnt++;

				if (m_LoopPatternArrayLen > 0)
				{
					++m_CurrentLoopPatternArrayIndex;

					if (m_CurrentLoopPatternArrayIndex == m_LoopPatternArrayLen)
						m_CurrentLoopPatternArrayIndex = 0;

					m_CurrentDirection = m_LoopPatternArray[m_CurrentLoopPatternArrayIndex] ? Direction.Forward : Direction.Backward;	
				}
			}
		}
		else if (wrapMode == WrapMode.PingPong)
		{
			if ( m_CurrentDirection == Direction.Forward )
			{
				// Bounces at the ends: with three positions, moving Forward from index 2 drops the
				// index to 1 and flips the direction to Backward.
				if (m_TargetIndex == m_MovePositionTransformList.Count - 1)
				{
					m_TargetIndex--;
					m_CurrentDirection = Direction.Backward;
				}
				else
				{
					m_TargetIndex++;
				}
			}
			else
			{
				if (m_TargetIndex == 0)
				{
					m_TargetIndex++;
					m_CurrentDirection = Direction.Forward;
				}
				else
				{
					m_TargetIndex--;
				}
			}

			++m_LoopCnt;
		}
		else if (wrapMode == WrapMode.CampForever)
		{
			if ( m_CurrentDirection == Direction.Forward )
			{
				// Stops at the last or first position and stays there, however often it is called.
				if (m_TargetIndex != m_MovePositionTransformList.Count-1)
				{
					m_TargetIndex++;
					++m_LoopCnt;
				}
			}
			else
			{
				if (m_TargetIndex != 0)
				{
					m_TargetIndex--;
					++m_LoopCnt;
				}
			}
		}

	}
}

/*
 * Moves this object each frame toward a followed Transform plus an offset, or toward a fixed
 * fallback point, and reports arrival through a callback. Init stores speed, callback and
 * threshold and switches following off, so isFollow must be set true afterwards to start moving.
 * Update picks the target, clamps it into the optional boundary rectangle, then steps freely,
 * along eight directions, or along four directions by a priority rule. Arrival is detected in one
 * frame; on the next frame following is switched off and the callback runs.
 */
using UnityEngine;
public class FollowMove : MonoBehaviour
{
	/// <summary>
	/// The flag passed in is true only when targetTransform exists and its GameObject is active at
	/// the moment the arrival is reported.
	/// </summary>
	public delegate void OnArrivedEvent(bool isPriorityTarget);
	public Transform targetTransform;
	public Vector3 targetOffset;
	/// <summary>
	/// Used only when targetTransform is missing or inactive; a zero vector counts as no fallback,
	/// and Update then waits without moving.
	/// </summary>
	public Vector3 secondFixedTargetPosition;
	public DirectionType directionType;
	public FourDirectionPriorityType fourDirectionPriorityType;
	public bool useSpeedYRate;
	public float speedYRate = 1f;
	public Transform moveBoundaryTopLeft;
	public Transform moveBoundaryButtomRight;

	//Some time,We can turn around the object
	float forwardFactor = 1f;


	private bool    isArrived;
	/// <summary>
	/// Dead band for the eight-direction mode, so an axis within 0.01 of the target gets no push
	/// and the object does not jitter around it.
	/// </summary>
	private const float followOffset = 0.01f;
	private bool    isFollowing;

	private OnArrivedEvent callbackFunction; 
	private float speed;
	private float arrivedThreshold;
	private float touchAngle;
	private float tarAngle;

	//目標位置
	private Vector3 targetPositionInverse;


	///<summary>
	///Move toward specified position
	///<para>o 移动速度</para>
	///<para>o Callback. 移动至目标位置后执行此回调方法</para>
	///<para>p Threshold. 接近阈值。根据这个阈值判断小于这个阈值代表已经移动至目的地</para>
	///</summary>
	public void Init(float speed, OnArrivedEvent newCallbackFunction=null, float arrivedThreshold=0.01f)
	{
		// Following is stopped here and the arrived flag is cleared, so re-initialising a moving
		// object halts it until isFollow is set again.
		this.speed             = speed;
		this.callbackFunction  = newCallbackFunction;
		this.arrivedThreshold  = arrivedThreshold;
		this.isFollow          = false;
	}
		
	public void ChangeSpeed (float speed){
		this.speed = speed;
	}
	public void ChangeThreshold(float value)
	{
		this.arrivedThreshold = value;
	}

	/// <summary>
	/// Angle of the movement actually made in the last frame, computed from the position change
	/// rather than from the target.
	/// </summary>
	public float targetDirectionAngle{
		get{
			return touchAngle;
		}
	}
	/// <summary>
	/// Angle from the current position to the target, refreshed after each step.
	/// </summary>
	public float targetAngle{
		get{
			return tarAngle;
		}
	}

	public Vector3 targetPosition{
		get{
			return targetPositionInverse;
		}
	}

	/// <summary>
	/// SET TRUE  WILL START MOVE,SET FALSE WILL STOP.
	/// </summary>
	public bool isFollow
	{
		// Any assignment, true or false, clears isArrived, so restarting after an arrival begins a
		// fresh approach instead of firing the callback again at once.
		set{
			this.isArrived   = false;
			this.isFollowing = value;
		}
		get{
			return this.isFollowing;
		}
	}

	public void SetReverseMove()
	{
		forwardFactor = -1f;
	}
	public void SetForwardMove()
	{
		forwardFactor = 1f;
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(targetPositionInverse ,0.05f);

		if (targetTransform != null)
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere(targetTransform.position + targetOffset ,this.arrivedThreshold);
		}
	}

	private void Update()
	{
		if (!isFollow)
		{
			return;
		}

		if (isArrived)
		{
			// Turning following off here makes the callback run once per arrival; it runs a frame
			// after the arrival check set isArrived.
			isFollow = false;
			if (callbackFunction != null)
			{
				callbackFunction(targetTransform != null && targetTransform.gameObject.activeSelf);
			}
		}
		else
		{
			if (targetTransform != null && targetTransform.gameObject.activeSelf)
			{
				targetPositionInverse = targetTransform.position + targetOffset;
			}
			else if (secondFixedTargetPosition != Vector3.zero)
			{
				targetPositionInverse = secondFixedTargetPosition;
			}
			else
			{
				return;
			}

			// The clamp runs after the target is chosen each frame, so an out-of-bounds target is
			// replaced by the nearest point inside the rectangle.
			SetTargetByMoveBoundary();

			//If Arrived, Stop.
			if (Utils.IsArrived(this.transform.position, targetPositionInverse, arrivedThreshold))
			{
				this.isArrived = true;
			}
			else
			{
				//Move to tarPosition
				Vector3 beforePosition = this.transform.position;

				if (directionType == DirectionType.Free)
				{
					//Just move towards the point
					if (useSpeedYRate)
					{
                        // Each axis moves on its own, with the vertical step scaled by speedYRate;
                        // z is forced to 0. A negative forwardFactor makes MoveTowards move away
                        // from the target.
                        this.transform.position = new Vector3(Mathf.MoveTowards(beforePosition.x, targetPositionInverse.x, speed * forwardFactor * Time.deltaTime), Mathf.MoveTowards(beforePosition.y, targetPositionInverse.y, speed * forwardFactor * Time.deltaTime * speedYRate), 0);
					}
					else
					{
						this.transform.position = Vector3.MoveTowards(beforePosition, targetPositionInverse, speed * forwardFactor * Time.deltaTime); 
					} 
				}
				else if (directionType == DirectionType.Eight)
				{ 
					Vector3 direction = Vector3.zero;

					// Each axis contributes a unit push or none; a diagonal vector such as (1,1)
					// still moves only speed times deltaTime in total, because MoveTowards caps
					// the step length.
					if (beforePosition.x + followOffset < targetPositionInverse.x)
					{
						direction += Vector3.right;
					}
					else if (beforePosition.x - followOffset > targetPositionInverse.x)
					{
						direction += Vector3.left;
					}

					if (beforePosition.y + followOffset < targetPositionInverse.y)
					{
						direction += Vector3.up;
					}
					else if (beforePosition.y - followOffset > targetPositionInverse.y)
					{
						direction += Vector3.down;
					}

					//Move It
					this.transform.position = StepTowardsTarget(beforePosition, direction);
				}
				else if (directionType == DirectionType.Four)
				{ 
					Vector3 direction = Vector3.zero;


					// Example for Longer: dx 3 and dy 1 picks the x axis; equal distances fall to
					// the y axis.
					float offsetForXAsis = Mathf.Abs(beforePosition.x - targetPositionInverse.x);
					float offsetForYAsis = Mathf.Abs(beforePosition.y - targetPositionInverse.y);
					switch(fourDirectionPriorityType)
					{
						case FourDirectionPriorityType.Longer:
							//我们CheckX 或者 y
							if (offsetForXAsis > offsetForYAsis)
							{
								direction = Vector3.right * (beforePosition.x > targetPositionInverse.x?-1:1);
							}
							else
							{
								direction = Vector3.up * (beforePosition.y > targetPositionInverse.y?-1:1);
							}
							break;
						case FourDirectionPriorityType.AxisX:
							//我们CheckX 如果到达则check Y
							if (!Utils.IsArrived(beforePosition.x, targetPositionInverse.x, arrivedThreshold))
							{
								direction += Vector3.right * (beforePosition.x > targetPositionInverse.x?-1:1);
							}
							else 
							{
								direction += Vector3.up * (beforePosition.y > targetPositionInverse.y?-1:1);
							}
							break;
						case FourDirectionPriorityType.AxisY:
							if (!Utils.IsArrived(beforePosition.y, targetPositionInverse.y, arrivedThreshold))
							{
								direction += Vector3.up * (beforePosition.y > targetPositionInverse.y?-1:1);
							}
							else 
							{
								direction += Vector3.right * (beforePosition.x > targetPositionInverse.x?-1:1);
							} 
							break;
					}
					//Move It
					this.transform.position = StepTowardsTarget(beforePosition, direction);
				}

				//Get direction angle for controll visual (more easy) 
				tarAngle = Utils.CalAngleDegree(this.transform.position, targetPositionInverse); 
				touchAngle = Utils.DirectionToAngle(this.transform.position - beforePosition);

			}
		} 
	}

	// One step along direction that stops at the target on each axis rather than stepping past it.
	Vector3 StepTowardsTarget(Vector3 beforePosition, Vector3 direction)
	{
		// Example: x 0, target x 0.05, direction right and a step of 0.1 give x 0.1; (0.1 - 0.05)
		// * 1 is positive, so x is set to 0.05. An axis with a zero direction is never clamped.
		Vector3 nextPosition = Vector3.MoveTowards(beforePosition, beforePosition + direction, speed * forwardFactor * Time.deltaTime);
		if ((nextPosition.x - targetPositionInverse.x) * direction.x > 0) nextPosition.x = targetPositionInverse.x;
		if ((nextPosition.y - targetPositionInverse.y) * direction.y > 0) nextPosition.y = targetPositionInverse.y;
		return nextPosition;
	}

	void SetTargetByMoveBoundary()
	{
		if (moveBoundaryTopLeft != null)
		{
			// The top-left point caps y from above and x from below; e.g. target (5, 10) with
			// top-left (-2, 4) becomes (5, 4).
			targetPositionInverse.y = Mathf.Min(targetPositionInverse.y, moveBoundaryTopLeft.position.y);
			targetPositionInverse.x = Mathf.Max(targetPositionInverse.x, moveBoundaryTopLeft.position.x);
		}

		if (moveBoundaryButtomRight != null)
		{
			// The bottom-right point caps y from below and x from above, closing the rectangle.
			targetPositionInverse.y = Mathf.Max(targetPositionInverse.y, moveBoundaryButtomRight.position.y);
			targetPositionInverse.x = Mathf.Min(targetPositionInverse.x, moveBoundaryButtomRight.position.x);  
		}	
	} 

	public enum DirectionType
	{ 
		Free,//Free Move
		Four,//up down left right
		Eight
	}
	public enum FourDirectionPriorityType
	{ 
		Longer,
		AxisX,
		AxisY
	}

}

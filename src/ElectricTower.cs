/*
 * Runs a boss encounter built from electric hazards, a boss state machine and falling wind
 * sprites. Towers switch between an active and a resting sprite and damage the Player on contact
 * while active. A controller switches every child tower and line at once, along with an obstacle
 * group and a looping sound. The boss patrols along PointMove targets and rushes down after a
 * movement timer, then climbs back up. Repeated notice events launch an attack that ends in
 * snorting winds. Its Init must run before Update so the rush target and speeds are set.
 */
using UnityEngine;
using System.Collections;

public class ElectricTower : BaseObject
{
	public Sprite activeSprite;
	public Transform bodyTransform;
	public GameObject electricEffectObject;
	public AudioClip[] electricpClips;

	private SpriteRenderer m_BodySpriteRenderer;
	private SpriteRenderer m_ElectricSpriteRenderer;
	/// <summary>
	/// Captured in Awake from the body's starting sprite, so deactivation restores whatever sprite
	/// the tower began with.
	/// </summary>
	private Sprite m_DeactiveSprite;
	private bool m_IsActive;
	/// <summary>
	/// Bounds in seconds for the random delay before SetActiveElectricity calls itself again.
	/// </summary>
	private const float k_MinElectricCheckTime = 0.5f;
	private const float k_MaxElectricCheckTime = 5f;

	public override void Init ()
	{
		base.Init ();
		SetDeactiveElectricity ();
	}

	public void SetActiveElectricity ()
	{
		m_IsActive = true;
		m_BodySpriteRenderer.sprite = activeSprite;
		electricEffectObject.SetActive (true);
		// The method reschedules itself, so while active the tower keeps replaying a random clip
		// at 0.5–5 s intervals; only the CancelInvoke in SetDeactiveElectricity ends the chain.
		Invoke ("SetActiveElectricity", Random.Range (k_MinElectricCheckTime, k_MaxElectricCheckTime));
		// Random.value is scaled by the clip count and truncated; with 3 clips and a value of 0.7
		// this gives 2.1, so index 2.
		SoundManager.Instance.PlayEffect3 (electricpClips [(int)(electricpClips.Length * Random.value)]);
	}

	public void SetDeactiveElectricity ()
	{
		m_IsActive = false;
		m_BodySpriteRenderer.sprite = m_DeactiveSprite;
		electricEffectObject.SetActive (false);
		CancelInvoke ("SetActiveElectricity");
	}

	private void ChangeSortingOrder ()
	{
		// Lower towers draw in front: a tower at y = 2.5 gets order -250, one at y = -1 gets 100.
		// This runs only in Awake, so it does not follow later movement.
		m_BodySpriteRenderer.sortingOrder = (int)(transform.position.y * -100);
		// The effect shares the body's order so the two renderers layer as one object.
		m_ElectricSpriteRenderer.sortingOrder = m_BodySpriteRenderer.sortingOrder;
	}

	/// <summary>
	/// Stay as well as Enter is handled so a Player already touching a tower is hit when the tower
	/// turns on.
	/// </summary>
	void OnCollisionStay2D (Collision2D coll)
	{
		if (m_IsActive && coll.gameObject.CompareTag ("Player")) {
			BaseObject baseObject = coll.gameObject.GetComponentInParent<BaseObject> ();
			baseObject.OnHit (new HitInfo (1000, transform.position));
		}
	}

	protected override void Awake ()
	{
		m_BodySpriteRenderer = bodyTransform.GetComponent<SpriteRenderer> ();
		m_DeactiveSprite = m_BodySpriteRenderer.sprite;
		m_ElectricSpriteRenderer = electricEffectObject.GetComponent<SpriteRenderer> ();
		ChangeSortingOrder ();
		// Sets the inherited invincible flag; the tower only deals hits.
		invincible = true;
	} 

	void OnCollisionEnter2D (Collision2D coll)
	{
		if (m_IsActive && coll.gameObject.CompareTag ("Player")) {
			BaseObject baseObject = coll.gameObject.GetComponentInParent<BaseObject> ();
			baseObject.OnHit (new HitInfo (1000, transform.position));
		}
	}
}public
 
class
ElectricityController
:
MonoBehaviour
{public
GameObject
playerObstacleGroups
;public
AudioClip
electricLoopClip
;private
ElectricTower
[
]
m_ElectricTowers
;private
ElectricLine
[
]
m_ElectricLines
;void
Awake
(
)
{m_ElectricTowers
=GetComponentsInChildren
<ElectricTower
>
(
)
;m_ElectricLines
=GetComponentsInChildren
<ElectricLine
>
(
)
;
}public
void
Init
(
)
{

for
(
int
i
=
0
;
i
<m_ElectricTowers
.Length;
i
++)
{m_ElectricTowers
[i].Init()
;}

// Unlike towers, each line receives its index among the children.
for
(
int
i
=
0
;
i
<m_ElectricLines
.Length;
i
++)
{m_ElectricLines
[i].Init(i)
;}

}public
void
SetActiveElectricity
(
)
{

for
(
int
i
=
0
;
i
<m_ElectricTowers
.Length;
i
++)
{m_ElectricTowers
[i].SetActiveElectricity()
;}

for
(
int
i
=
0
;
i
<m_ElectricLines
.Length;
i
++)
{m_ElectricLines
[i].SetActiveElectricity()
;}

// The obstacle group and loop sound follow the electricity state, and SetDeactiveElectricity
// mirrors them.
playerObstacleGroups.SetActive
(
true
)
;SoundManager.Instance.PlayEffect3Loop
(electricLoopClip)
;
}public
void
SetDeactiveElectricity
(
)
{

for
(
int
i
=
0
;
i
<m_ElectricTowers
.Length;
i
++)
{m_ElectricTowers
[i].SetDeactiveElectricity()
;}

for
(
int
i
=
0
;
i
<m_ElectricLines
.Length;
i
++)
{m_ElectricLines
[i].SetDeactiveElectricity()
;}

playerObstacleGroups.SetActive
(
false
)
;SoundManager.Instance.StopEffect3Loop
(
)
;
}}[
RequireComponent
(
typeof
(PointMove))]public


class
MuskX
:
EnemyObject
{public
enum
MoveState
{
/// <summary>
/// Left and Right are the patrol along PointMove, Down is the rush and Up is the climb back to the
/// rush start.
/// </summary>
Left
,
Right
,
Up
,
Down
}public


bool
isNormalMode
;public


float
downSpeed
=4f
;public


float
upSpeed
=1.5f
;public


float
downSpeedIncreaseRate
=1.5f
;public


float
damagedSpeedRate
=1.5f
;public


int
attackNoticeCount
=3
;public


float
attackNoticeTime
=0.5f
;public


float
attackNoticeRate
=1f
;public


float
moveTimeForRush
=8f
;public


float
snortingTime
=2f
;public


int
projectileCount
=12;public


int
projectileCount_Damaged
=16;public


float
projectileSpeed
=2f
;public


CircleProjectiles
circleProjectiles
;public


ElectricityController
electricityController
;public
Transform
backSparkGroupTransform
;public
GameObject
rushParticleEffectObject
;public
GameObject
damagedSteam
;public


AudioClip
rushClip
;private
NoticeTrigger
m_NoticeTrigger
;private
PointMove
m_PointMove
;private
SnortingWindController
m_SnortingWindController
;private
MoveState
m_MoveState
;private


bool
m_IsBackSparkState
;private


float
m_DownSpeed
;private


float
m_UpSpeed
;private


Vector3
m_RushStartPosition
;private


Vector3
m_RushTargetPosition
;private


int
m_NoticeTriggerCount
;private


float
m_MoveTime
;private


float
m_MoveTImeForRush
;private
const
float
k_MinBackSparkDelay
=0.1f
;private
const
float
k_MaxBackSparkDelay
=3f
;private
const
float
k_MaxDownSpeed
=10f
;private
const
float
k_RushTargetOffsetY
=2f
;private
const
float
k_MinMoveTimeForRush
=2f
;private
const
float
k_MaxForceMagnitude
=50f
;private
const
float
k_ItemDropMinSpeed
=4f
;private
const
float
k_ItemDropMaxSpeed
=8f
;private
const
float
k_ItemDropHeightMinSpeed
=1f
;private
const
float
k_ItemDropHeightMaxSpeed
=2f
;protected

override

void
Awake
(
)
{base.Awake
(
)
;m_PointMove
=GetComponent
<PointMove
>
(
)
;m_NoticeTrigger
=GetComponentInChildren
<NoticeTrigger
>
(
)
;m_SnortingWindController
=GetComponentInChildren
<SnortingWindController
>
(
)
;
}private
IEnumerator
DisplayBackSparks
(
)
{

// Each child spark has a 50% chance to turn on, with 0.1 s between children. Sparks that were
// turned on stay on until FinishBackSparks hides them.
for
(
int
i
=
0
;
i
<backSparkGroupTransform
.childCount;
++i
)
{
if
(
Random
.value
<0.5f)
{backSparkGroupTransform
.GetChild
(i).gameObject.SetActive
(
true
)
;}
yield

return
new
WaitForSeconds
(k_MinBackSparkDelay)
;}
// The coroutine starts again after 0.1–3 s. It is started by name so that
// StopCoroutine("DisplayBackSparks") can end it.
yield

return
new
WaitForSeconds
(
Random
.Range
(k_MinBackSparkDelay,k_MaxBackSparkDelay));StartBackSparks
(
)
;
}public
void
OnActiveElectricity
(
)
{electricityController.SetActiveElectricity
(
)
;
}public

override

void
Init
(
)
{base.Init
(
)
;m_ItemDropHeight
=k_ItemDropHeightMinSpeed
;m_ItemDropMinAngle
=240f;m_ItemDropMaxAngle
=300f;m_MoveState
=MoveState
.Left
;InitAttack
(
)
;
// Clears projectiles left from an earlier round before the attack is set up again.
if(circleProjectiles
!=null){circleProjectiles
.StopFire(
)
;circleProjectiles
.RemoveAllProjectiles(
)
;}m_PointMove
.Init(0,
null
)
;electricityController.Init
(
)
;FinishBackSparks
(
)
;m_IsBackSparkState
=false
;m_NoticeTrigger
.Init(OnNoticeTriggerEvent,
true
,attackNoticeTime,attackNoticeRate
)
;m_NoticeTriggerCount
=0
;m_SnortingWindController
.Init(OnSnortingFinishEvent,snortingTime
)
;m_RushTargetPosition
=
new
Vector3
(0,SceneSingleton
<StageManager>.Instance.elevatorController.transform.position.y+k_RushTargetOffsetY,0
)
;
// With 100 the timer already exceeds m_MoveTImeForRush, which is at least 2, so outside normal
// mode the first patrol step triggers a rush. In normal mode, with moveTimeForRush 8, the first
// rush comes after 8 s of patrol movement.
if
(isNormalMode
)
{m_MoveTime
=0;}
else
{m_MoveTime
=100
;}
rushParticleEffectObject
.SetActive
(
false
)
;damagedSteam
.SetActive
(
false
)
;
}private


void
OnSnortingFinishEvent
(
)
{
// Winds ending moves the boss to AfterAttack, and OnFinishAfterAttack then returns it to Idle.
if
(
!
IsDead
(
))
{
SetState
(State
.AfterAttack,
false
)
;}}protected

override

void
InitAttack
(
)
{base.InitAttack
(
)
;m_DownSpeed
=downSpeed
;m_UpSpeed
=upSpeed
;m_Speed
=speed
;
// The damaged state scales every speed; with the defaults, down becomes 4 × 1.5 = 6 and up becomes
// 1.5 × 1.5 = 2.25.
if
(m_DamageState
==DamageState
.Damaged)
{m_DownSpeed
*=damagedSpeedRate
;m_UpSpeed
*=damagedSpeedRate
;m_Speed
*=damagedSpeedRate
;
if(circleProjectiles
!=null){circleProjectiles
.Init(transform,projectileSpeed,projectileCount_Damaged,0,0,0,
true
)
;}}
else
{
if(circleProjectiles
!=null){circleProjectiles
.Init(transform,projectileSpeed,projectileCount,0,0,0,
true
)
;}}m_MoveTImeForRush
=Mathf.Max
(k_MinMoveTimeForRush,moveTimeForRush
)
;m_SnortingWindController
.forceMagnitude=Mathf.Min
(k_MaxForceMagnitude,m_SnortingWindController
.originalForceMagnitude
)
;}
protected

override

void
StartAttack
(
)
{base.StartAttack
(
)
;SoundManager.Instance.PlayEffect
(attackClip)
;}protected

override

void
StartMove
(
)
{
// Down and Up face the animator vertically, while patrol faces left or right by comparing the
// target's x with the boss's x.
if
(m_MoveState
==MoveState
.Down)
{m_Animator
.SetFloat
(MetaData.X,0
)
;m_Animator
.SetFloat
(MetaData.Y,-1
)
;rushParticleEffectObject
.SetActive
(
true
)
;SoundManager.Instance.PlayEffect
(rushClip)
;}
else

if(m_MoveState
==MoveState
.Up)
{m_Animator
.SetFloat
(MetaData.X,0
)
;m_Animator
.SetFloat
(MetaData.Y,1
)
;}
else
{m_Animator
.SetFloat
(MetaData.X,m_PointMove
.targetPos.x<transform.position.x?-1
:1
)
;m_Animator
.SetFloat
(MetaData.Y,0
)
;}base.StartMove
(
)
;}protected

override

void
StartAfterAttack2
(
)
{base.StartAfterAttack2
(
)
;rushParticleEffectObject
.SetActive
(
false
)
;RushShake
(
)
;
}public

override

void
OnFinishAfterAttack2
(
)
{
// After the rush landing the boss climbs back up; Update handles the climb.
if
(
IsDead
(
))
{
return
;
}base.OnFinishAfterAttack2
(
)
;m_MoveState
=MoveState
.Up
;SetState
(State
.Move,
false
)
;}public

override

void
OnFinishAfterAttack
(
)
{
if
(
IsDead
(
))
{
return
;
}base.OnFinishAfterAttack
(
)
;SetState
(State
.Idle,
false
)
;}protected

override

void
PostSetState
(
)
{base.PostSetState
(
)
;
// Back sparks show only while idle, provoking, patrolling or hit. The flag keeps a second
// coroutine from starting when the state is set again.
if(m_State
==State
.Idle|| m_State
==State.Provoke||(m_State
==State.Move&&(m_MoveState
==MoveState
.Left||m_MoveState
==MoveState.Right))
||
m_State==State.Hit)
{
if
(
!
m_IsBackSparkState
)
{m_IsBackSparkState
=true
;StartBackSparks
(
)
;}}
else
{
if
(m_IsBackSparkState
)
{m_IsBackSparkState
=false
;FinishBackSparks
(
)
;}}}protected

override

void
StartAttack2
(
)
{base.StartAttack2
(
)
;m_DownSpeed
=downSpeed
;m_RushStartPosition
=transform.position
;m_RushTargetPosition
=
new
Vector3
(transform.position.x,m_RushTargetPosition.y,0
)
;SoundManager.Instance.PlayEffect
(attack2Clip)
;
}private
void
StartBackSparks
(
)
{StartCoroutine
(
"DisplayBackSparks"
)
;
}public
void
RushShake
(
)
{SceneSingleton
<CameraManager>.Instance.Shake
(0.8f,1f,0.017f,
true
)
;}
/// <summary>
/// Fires the circle projectiles together with a short shake.
/// </summary>
public
void
Attack2Shake
(
)
{SceneSingleton
<CameraManager>.Instance.Shake
(0.2f,1f,0.017f,
true
)
;
if(circleProjectiles
!=null){circleProjectiles
.Attack(
)
;}}public
void
OnFinishRush
(
)
{m_DownSpeed
*=downSpeedIncreaseRate
;
// Each call multiplies the rush speed, capped at 10: 8 × 1.5 = 12 is clamped to 10.
if
(m_DownSpeed
>k_MaxDownSpeed)
{m_DownSpeed
=k_MaxDownSpeed;}}
public

override

void
OnFinishAttack
(
)
{
// The attack ends in snorting winds; their finish callback drives the return to Idle.
if
(
IsDead
(
))
{
return
;
}base.OnFinishAttack
(
)
;m_SnortingWindController
.StartWinds
(
)
;
}public

override

void
OnFinishProvoke
(
)
{base.OnFinishProvoke
(
)
;invincible
=false
;SetState
(State
.Move,
false
)
;}private
void
FinishBackSparks
(
)
{StopCoroutine
(
"DisplayBackSparks"
)
;
// Turns off every spark child, including those the coroutine left on.
for
(
int
i
=
0
;
i
<backSparkGroupTransform
.childCount;
++i
)
{backSparkGroupTransform
.GetChild
(i).gameObject.SetActive
(
false
)
;}}protected

override

void
SetItemDropMotion
(
)
{base.SetItemDropMotion
(
)
;m_ItemDropMotionInfo
.SetMotion(m_ItemDropHeight,
Random
.Range(k_ItemDropMinSpeed,k_ItemDropMaxSpeed),
Random
.Range(k_ItemDropHeightMinSpeed,k_ItemDropHeightMaxSpeed),m_ItemDropMinAngle,m_ItemDropMaxAngle
)
;}public

override

bool
OnHit
(HitInfo info
)
{
// A hit that is not a timeout cancels the rush effect and cuts active winds short, sending the
// boss straight to AfterAttack.
bool
isHit=base
.OnHit
(info)
;
if(isHit
&&!info
.isTimeOut)
{rushParticleEffectObject
.SetActive
(
false
)
;
if(m_SnortingWindController
.isActive)
{m_SnortingWindController
.FinishWinds(
)
;SetState
(State
.AfterAttack,
false
);}}
return isHit
;}
protected

override

bool
CanChangeHitState
(
)
{
// && binds tighter than ||, so this reads Idle or (Move and patrolling); during rushes and
// attacks, hits do not interrupt the current state.
if
(m_State
==State
.Idle|| m_State
==State.Move&&(m_MoveState
==MoveState
.Left||m_MoveState
==MoveState.Right))
{
return

true
;}
return

false
;}
protected

override

void
StartDie
(
)
{base.StartDie
(
)
;
if
(circleProjectiles
!=null)
{circleProjectiles
.StopFire(
)
;}
// Electricity, rush effect, winds and steam are all switched off so no hazard outlives the boss.
StartCoroutine(ChangeToSolid()
)
;electricityController
.SetDeactiveElectricity(
)
;rushParticleEffectObject.SetActive
(
false
)
;m_SnortingWindController.FinishWinds
(
)
;damagedSteam
.SetActive
(
false
)
;
}public

override

void
StartProvoke
(
)
{base.StartProvoke
(
)
;
if
(circleProjectiles
!=null)
{circleProjectiles
.StopFire(
)
;}
// The boss stays invincible until OnFinishProvoke clears the flag. Steam shows only in the damaged
// state.
invincible
=true
;rushParticleEffectObject.SetActive
(
false
)
;m_SnortingWindController.FinishWinds
(
)
;damagedSteam
.SetActive
(m_DamageState==DamageState
.Damaged)
;}
/// <summary>
/// Setting Down before Move makes Update run the rush toward the target computed in StartAttack2.
/// </summary>
public

override

void
OnFinishAttack2
(
)
{
if
(
IsDead
(
))
{
return
;
}base.OnFinishAttack2
(
)
;m_MoveState
=MoveState
.Down
;SetState
(State
.Move,
false
)
;SoundManager.Instance.PlayEffect
(afterAttack2Clip)
;}
public

override

void
WakeUp
(
)
{base.WakeUp
(
)
;SetState
(State
.Provoke,
false
)
;}public

override

void
OnFinishIdle
(
)
{base.OnFinishIdle
(
)
;
// Patrol resumes only while the stage is playing and the player is alive; otherwise the boss stays
// where base left it.
if
(
SceneSingleton
<StageManager>.Instance.isPlaying&&
!
EnemyObject
.m_Player.IsDead
(
))
{
SetState
(State
.Move,
false
)
;}}protected

override

void
Update
(
)
{base.Update
(
)
;
if(m_State
==State
.Move)
{
if(m_MoveState
==MoveState
.Down)
{
// The rush target keeps the boss's x from the start of the attack and uses 2 units above the
// elevator for y. Arrival within 0.01 ends the rush.
if
(
Utils
.IsArrived(m_RushTargetPosition,transform.position,0.01f))
{SetState
(State
.AfterAttack2,
false
)
;}
else
{
transform.position =
Vector3
.MoveTowards
(transform.position,m_RushTargetPosition,m_DownSpeed
*Time
.deltaTime
)
;}}
else

if(m_MoveState
==MoveState
.Up)
{
// Reaching the start point resets patrol to Left and idles.
if
(
Utils
.IsArrived(m_RushStartPosition,transform.position,0.01f))
{m_MoveState
=MoveState
.Left;SetState
(State
.Idle,
false
)
;}
else
{
transform.position =
Vector3
.MoveTowards
(transform.position,m_RushStartPosition,m_UpSpeed
*Time
.deltaTime
)
;}}
else
{
// On arrival the boss idles and PointMove advances its target; OnFinishIdle later resumes moving.
if
(
Utils
.IsArrived(m_PointMove.targetPos,transform
.position,0.01f))
{SetState
(State
.Idle,
false
)
;m_PointMove
.GoNextTargetPos
(
)
;}
else
{
transform.position =
Vector3
.MoveTowards
( transform.position,m_PointMove.targetPos,m_Speed
*Time
.deltaTime
)
;m_MoveTime
+=Time
.deltaTime
;
// The timer counts only frames spent moving toward a patrol target, and it restarts after each
// rush.
if
(m_MoveTime
>m_MoveTImeForRush)
{m_MoveTime
=0;m_MoveTImeForRush
=Mathf
.Max(k_MinMoveTimeForRush,moveTimeForRush
)
;SetState
(State
.Attack2,
false
)
;}}}}}void
OnNoticeTriggerEvent
(
GameObject
targetObject)
{
if
(EnemyObject
.m_Player.IsDead
(
))
{
return
;
}
// Events are counted only while idle or patrolling. With attackNoticeCount 3 the fourth counted
// event starts the attack, and the count returns to 0.
if(m_State
==State
.Idle|| m_State
==State.Move&&(m_MoveState
==MoveState
.Left||m_MoveState
==MoveState.Right))
{m_NoticeTriggerCount
++;
if
(m_NoticeTriggerCount
>attackNoticeCount)
{SetState
(State
.Attack,
false
)
;m_NoticeTriggerCount
=0;}}}void
OnCollisionEnter2D
(
Collision2D
coll)
{
if
(coll.gameObject.CompareTag("Player")
&&
!IsDead
(
))
{
// Contact during the rush damages the player; any other contact pushes the player back from the
// boss.
if
(m_State
==State
.Move&&m_MoveState==MoveState
.Down)
{
EnemyObject
.m_Player.OnHit(
new
HitInfo
(
1000
,transform
.position)
)
;}
else
{
EnemyObject
.m_Player.StartPullBack(transform.position)
;}}}}public
 
class
SnortingWind
:
MonoBehaviour
{private
Vector3
m_StartPosition
;private
Vector3
m_EndPosition
;private
const
float
k_Speed
=22f;private
const
float
k_AnchorOffsetY
=7f;void
Update
(
)
{transform
.position+=Vector3
.down*k_Speed*Time
.deltaTime
;
// The wind falls at 22 units/s and wraps to its start after dropping 7 units, so one cycle takes
// about 0.32 s. Init may place it mid-cycle to stagger several winds.
if
(transform
.position.y<m_EndPosition.y
)
{transform
.position=m_StartPosition
;}}public
void
Init
(
Vector3
startPosition,Vector3 currentPosition)
{m_StartPosition
=startPosition
;m_EndPosition
=startPosition+Vector3
.down*
k_AnchorOffsetY
;transform
.position=currentPosition
;}}

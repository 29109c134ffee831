/*
 * Moves an object from a start point to a goal along a time curve, scaling it between two sizes
 * and optionally spinning a child body. Init must run first: it places the object, takes the
 * curve's last key time as the flight length and starts motion. Update then advances a timer each
 * frame until OnArrivedGoal snaps the object to the goal and stops it. PostInit and OnArrivedGoal
 * are hooks that subclasses can override.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationCurveProjectile : MonoBehaviour {

    public AnimationCurve   moveCurve;
    public Transform        bodyTransform;

    public Vector3          startScale = new Vector3(1, 1, 1);
    public Vector3          endScale = new Vector3(3, 3, 1);

    protected bool           m_Move;
    private Vector3          m_StartPosition;
    private Vector3          m_GoalPosition;
    private float            m_RotationSpeed;
    private float            m_MoveTime;
    private float            m_Timer;

    public void Init(Vector3 startPosition, Vector3 goalPosition, float rotationSpeed)
    {
        transform.position = startPosition;
        m_StartPosition    = startPosition;
        m_GoalPosition     = goalPosition;
        m_RotationSpeed    = rotationSpeed;
        transform.localScale = startScale;


        // The curve needs at least one key. A curve that ends at time 0.5 gives a flight of about
        // half a second.
        m_MoveTime = moveCurve[moveCurve.length - 1].time;  //  moveCurve 커브의 마지막 시간값을 이동 시간으로 설정

        m_Timer = 0;
        m_Move = true;

        PostInit();
    }

    protected virtual void Update()
    {
        if (m_Move == true)
        {
            //  m_MoveTime 보다 time 이 크면 이동 종료
            float percentage = moveCurve.Evaluate(m_Timer);
            // The curve value is the travel fraction, where 0 is the start and 1 the goal.
            // Vector3.Lerp clamps it into that range, so a curve that overshoots holds at the
            // ends.
            transform.position = Vector3.Lerp(m_StartPosition, m_GoalPosition, percentage);            
            transform.localScale = Vector3.Lerp(startScale, endScale, percentage);
            
            if(bodyTransform != null && m_RotationSpeed != 0.0f)
                bodyTransform.Rotate(Vector3.forward, m_RotationSpeed * Time.deltaTime);                        

            // The timer advances after sampling, so the last sampled fraction can fall short of
            // the curve's end. OnArrivedGoal closes that gap by snapping to the exact goal and end
            // scale.
            m_Timer += Time.deltaTime;
            if(m_Timer >= m_MoveTime)
            {
                OnArrivedGoal();
            }
        }
    }


    protected virtual void OnArrivedGoal()
    {
        transform.position = m_GoalPosition;
        transform.localScale = endScale;       

        m_Move = false;
    }

    protected virtual void PostInit()
    { }
}

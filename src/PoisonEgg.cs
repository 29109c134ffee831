/*
 * Flies a poison egg to a landing spot, waits there, then bursts into spread and smoke. Init
 * places it at the start, stores the target and the delay, and draws it on the projectile layer.
 * OnFinishStart moves it to the target, switches it to the object layer and schedules StartDie
 * after the delay, which fires the die animation. OnFinishDie asks the shared spawner for the
 * effects, then deactivates the egg.
 */
using UnityEngine;

public class PoisonEgg : MonoBehaviour {
    public Transform bodyTransform;

    private Animator m_Animator;
    private SpriteRenderer m_BodySpriteRenderer;

    private Vector3 m_TargetPosition;
    private float m_FlyTime;

    private static PoisonSpawner m_PoisonSpawner;

    private void Awake() {
        m_Animator = GetComponent<Animator>();
        m_BodySpriteRenderer = bodyTransform.GetComponent<SpriteRenderer>();
    }

    private void OnDisable() {
        // Cancels a pending StartDie, so an egg disabled before bursting cannot burst later.
        CancelInvoke();
    }

    public void Init(Vector3 startPosition, Vector3 targetPosition, float flyTime) {
        // Clears a StartDie left pending from an earlier flight before the egg is reused.
        CancelInvoke();

        transform.position = startPosition;
        m_TargetPosition = targetPosition;
        m_FlyTime = flyTime;

        if (m_PoisonSpawner == null)
            m_PoisonSpawner = GetComponentInParent<PoisonSpawner>();

        m_BodySpriteRenderer.sortingLayerName = "EnemyProjectile";
    }

    public void OnFinishStart() {
        transform.position = m_TargetPosition;
        // Despite its name, m_FlyTime is how long the egg stays at the target after landing before
        // it bursts.
        Invoke("StartDie", m_FlyTime);
        m_BodySpriteRenderer.sortingLayerName = "Object";
        ChangeSortingOrder();
    }

    private void StartDie() {
        m_Animator.SetTrigger(MetaData.DieState);
    }

    public  void OnFinishDie() {
        if (m_PoisonSpawner != null) {
            m_PoisonSpawner.StartPoisonEggSpread(transform.position);
            m_PoisonSpawner.StartPoisonEggSmoke(transform.position);
        }
        OnDeactive();
    }

    public void OnDeactive() {
        gameObject.SetActive(false);
    }

    private void ChangeSortingOrder() {
        // Same depth rule as the toadies: lower y draws in front, with y = 1.5 giving -150.
        m_BodySpriteRenderer.sortingOrder = (int)(transform.position.y * -100);
    }
}

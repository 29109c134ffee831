/*
 * Spawns little toadies in a randomized burst until a set maximum is alive, reading the live count
 * kept by the base spawner. SetValues sets the maximum, and StartLittleToadies schedules one
 * delayed spawn for each free slot. KillAllLittleToadies clears the toadies and any spawns still
 * waiting.
 */
using UnityEngine;

public class LittleToadieSpawner : BaseLittleToadieSpawner {
    protected int m_MaxLittleToadieCount;

    private const float k_StartTimeRange = 0.5f;     // 나오는 시차

    private const float k_RandomPositionX      = 1.5f;      // 랜덤 위치 시작
    private const float k_RandomPositionY = 0.25f;      // 랜덤 위치 높이

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.blue;
        // The box is 3 by 0.5, matching the spawn offsets of ±1.5 on x and ±0.25 on y.
        Gizmos.DrawWireCube(transform.position, new Vector3(3f, 0.5f, 1f));
    }

    protected override void Awake() {
        base.Awake();
    }

    public void SetValues(int count, float speed) {
        _baseDamage = speed;
        m_MaxLittleToadieCount = count;
    }

    public void StartLittleToadies() {
        // Only the free slots are filled: a maximum of 5 with 2 alive schedules 3 spawns, each at
        // its own delay between 0 and 0.5 seconds.
        int killCount = m_MaxLittleToadieCount - _nowLittleToadieCount;
        for (int i = 0; i < killCount; i++) {
            Invoke("StartLittleToadie", UnityEngine.Random.Range(0f, k_StartTimeRange));
        }
    }

    void StartLittleToadie() {
        Vector3 startPosition = transform.position + new Vector3(UnityEngine.Random.Range(-k_RandomPositionX, k_RandomPositionX), UnityEngine.Random.Range(-k_RandomPositionY, k_RandomPositionY), 0f);
        CreateLittleToadie(startPosition);
    }

    public bool CanStartLittleToadies() {
        // False once the live count reaches or passes the maximum.
        return m_MaxLittleToadieCount - _nowLittleToadieCount <= 0 ? false : true;
    }

    public override void Init() {
        base.Init();
    }

    public void KillAllLittleToadies() {
        for (int i = 0; i < littleToadieObject.Length; i++) {
            KillMovingObjects(littleToadieObject[i].name);
        }
        // Cancels spawns that were scheduled but have not fired yet, so none appear after the
        // kill.
        CancelInvoke();
    }
}

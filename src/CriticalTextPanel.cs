/*
 * Queues critical-text pops and releases one from the object pool every 0.3 seconds, so rapid
 * calls are spread out instead of appearing together.
 */
using UnityEngine;

public class CriticalTextPanel : SceneSingleton<CriticalTextPanel> {
    public ObjectPool objectPool;
    public GameObject criticalTextObject;

    private float delay_;

    private int timer_;

    const float CRITICAL_TIME = 0.3f;


    public void Init() {
        objectPool.Init();

        delay_ = CRITICAL_TIME;

        timer_ = 0;
    }
    public void ShowCriticalText() {
        // Each call adds one pending pop. The first pop still waits a full countdown.
        ++timer_;
    }
    void Update() {

        if (timer_ > 0) {
            if (delay_ > 0.0f) {

                delay_ -= Time.deltaTime;
            } else {
                delay_ = CRITICAL_TIME;
                --timer_;
                objectPool.GetObjectForType(criticalTextObject.name);
            }
        }

    }
}

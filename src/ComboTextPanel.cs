/*
 * Spaces combo popups at least 0.15 seconds apart: ShowComboText ignores combos under 2 and queues
 * any that arrive during a gap, and Update releases one queued combo per gap. activeCount follows
 * the live popups, so the shared label appears with the first and hides when ComboText reports the
 * last one gone. Init must run before a combo arrives during a gap, because it creates the queue.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ComboTextPanel : SceneSingleton<ComboTextPanel>
{
    public ObjectPool objectPool;
    public GameObject comboTextObject;
    public Text comboText;
    const int maxActiveCount = 2;
    int activeCount;
    float delayTime;
    Queue<int> comboQueue;

    public void Init() {
        if (comboQueue == null)
        {
            comboQueue = new Queue<int>();
        }
        else
        {
            comboQueue.Clear();
        }
        delayTime = 0.0f;
        activeCount = 0;
        comboText.gameObject.SetActive(false);
    }

    public void ShowComboText(int comboCount) {
        if (comboCount < 2)
        {
            return;
        }
        if (delayTime > 0.0f)
        {
            // For example, combos 2, 3 and 4 in one frame show 2 at once, then 3 and 4 at the next
            // two gaps.
            comboQueue.Enqueue(comboCount);
            return;
        }
        delayTime = 0.15f;

        GameObject temp = objectPool.GetObjectForType(comboTextObject.name);
        temp.GetComponent<ComboText>().Init(comboCount, this);
        activeCount++;

        if (activeCount == 1)
        {
            comboText.gameObject.SetActive(true);
        }
    }

    private void Update() {
        if (delayTime > 0.0f)
        {
            delayTime -= Time.deltaTime;
            if (delayTime < 0)
            {
                delayTime = 0.0f;
                if (comboQueue.Count > 0)
                {
                    ShowComboText(comboQueue.Dequeue());
                }
            }
        }
    }

    public void ComboTextDeactived() {
        activeCount--;
        if (activeCount <= 0)
        {
            comboText.gameObject.SetActive(false);
        }
    }
}

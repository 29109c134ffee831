/*
 * Keeps a fixed pool of NoticeItem instances under this transform and routes each new message to
 * one of them. Init builds the pool on its first call and only resets the items on later calls;
 * AddNotice needs Init to have run first. Each AddNotice pushes moving items down a row and stamps
 * the chosen item with an increasing index.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoticePanel : MonoBehaviour
{
    [Space]
    public GameObject noticeItemPrefab;
    public int noticeMaxCount = 5;

    private NoticeItem[] noticeItems;
    private int indexCount;

    public void Init()
    {
        indexCount = 0;
        if (noticeItems == null)
        {
            noticeItems = new NoticeItem[noticeMaxCount];
            for (var i = 0; i < noticeMaxCount; i++)
            {
                var go = Instantiate(noticeItemPrefab);
                go.transform.SetParent(transform, false);
                noticeItems[i] = go.GetComponent<NoticeItem>();
                noticeItems[i].Init();
            }
        }
        else
        {
            for (var i = 0; i < noticeMaxCount; i++)
            {
                noticeItems[i].Init();
            }
        }
    }

    public void AddNotice(string str)
    {
        NoticeItem target = null;
        bool isFind = false;
        // Picks the last Idle item, or if none is Idle, the item with the lowest noticeIndex,
        // which is the oldest stamp. The chosen item also gets MoveDown, but SetText then resets
        // its position.
        for (var i = 0; i < noticeMaxCount; i++)
        {
            if(noticeItems[i].currentState == NoticeItem.State.Idle)
            {
                target = noticeItems[i];
                isFind = true;
            }
            if (!isFind)
            {
                if (target == null || target.noticeIndex > noticeItems[i].noticeIndex)
                {
                    target = noticeItems[i];
                }
            }
            noticeItems[i].MoveDown();
        }
        // The pre-increment makes the first stamp 1, while Init sets every item to 0.
        target.SetText(str, ++indexCount);
    }
}

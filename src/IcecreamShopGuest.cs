/*
 * Shows a random guest sprite and plays its enter and exit animations. Its finish callbacks hand
 * control back to IcecreamShop: OnEnterFinish starts a new order and OnExitFinish brings in the
 * next guest.
 */
using UnityEngine;

public class IcecreamShopGuest : MonoBehaviour
{
    public Sprite[] guestSpriteArray;
    public IcecreamShop main;

    private SpriteRenderer guestRenderer;
    private Animator guestAnimator;
    private int lastGuestIndex = -1;

    public void Enter()
    {
        int newIndex = 0;

        // With more than one sprite, it keeps drawing until the result differs from the previous
        // guest. With a single sprite, index 0 is used every time.
        if (guestSpriteArray.Length > 1)
        {
            do
            {
                newIndex = Random.Range(0, guestSpriteArray.Length);
            }
            while (newIndex == lastGuestIndex);
            lastGuestIndex = newIndex;
        }

        guestRenderer.sprite = guestSpriteArray[newIndex];
        guestAnimator.SetTrigger(MetaData.TRIGGER_NORMAL);
    }

    void Awake()
    {
        guestRenderer = GetComponent<SpriteRenderer>();
        guestAnimator = GetComponent<Animator>();
    }

    public void Exit()
    {
        // The exit plays through the Hit trigger. OnExitFinish then calls Enter, which restarts
        // the cycle.
        guestAnimator.SetTrigger(MetaData.Hit);
    }

    public void OnExitFinish()
    {
        Enter();
    }

    public void OnEnterFinish()
    {
        main.StartNextLevel();
    }
}

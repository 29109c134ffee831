/*
 * A fill bar that tracks the player's position. Init finds the player and hides the panel, and
 * callers pass a 0 to 1 fraction as fillAmount.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponTimerPanel : MonoBehaviour
{
    public Image bar;

    //Panel이 따라가야하는 대상 GameObject
    private GameObject followingObject;

    public void Init()
    {
        this.followingObject = StageManager.Instance.playerObject;

        this.Deactive();
    }

    public void SetTimerValue(float percent)
    {
        this.bar.fillAmount = percent;
    }

    public void Deactive()
    {
        this.gameObject.SetActive(false);
    }

    public void Active()
    {
        this.gameObject.SetActive(true);
    }

    //update 돌고난 다음 위치 맞춰주기
    void LateUpdate()
    {
        // Runs in LateUpdate, after Update has moved the player. A destroyed player tests false,
        // and then the panel stops following.
        if (this.followingObject)
        {
            this.transform.position = this.followingObject.transform.position;
        }
    }
}

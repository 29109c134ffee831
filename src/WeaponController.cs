/*
 * Abstract base for pooled weapon controllers: Init derives the weapon id from the object's name
 * and looks up the Player once, subclasses implement start, stop and upgrade count, and the other
 * virtual hooks default to doing nothing, returning false or returning red.
 */
using UnityEngine;

public abstract class WeaponController : ObjectPoolController
{
    public Sprite buttonIconSprite;
    public AudioClip startWeaponClip;
    protected Player m_Player;
    protected string m_WeaponId;
    public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt damage = 1000;

    public string weaponId => m_WeaponId;

    public override void Init()
    {
        // Drops the last 17 characters of the object name; a name shorter than 17 characters makes
        // Substring throw.
        m_WeaponId = base.gameObject.name.Substring(0, base.gameObject.name.Length - 17);
        base.Init();
        if (m_Player == null)
        {
            m_Player = SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>();
        }
    }

    public abstract void StartWeapon(Vector3 position);
    public abstract void StopWeapon();
    public abstract int GetUpgradeCount();

    protected virtual void PlayStartWeaponSound()
    {
        SoundManager.Instance.PlayEffect(startWeaponClip);
    }

    public virtual void PullBackEvent()
    {
    }

    public virtual void ElecEvent()
    {
    }

    public virtual bool IsAttackMoiton()
    {
        return false;
    }

    public virtual void OnPlayerMove()
    {
    }

    public virtual void OnBulletTime()
    {
    }

    public virtual void OnEndBulletTime()
    {
    }

    public virtual Color GetDisableButtonColor()
    {
        return Color.red;
    }

    public virtual void RevivePlayer()
    {
    }
}

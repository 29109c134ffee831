/// <summary>
/// Base for secondary weapon projectiles. Init records the weapon id and plays a random fire clip,
/// PlayExplosionSound plays a random explosion clip, and OnDeactive hides the object. An empty clip
/// array simply skips that sound.
/// </summary>
public class SecondaryWeaponObject : UnityEngine.MonoBehaviour
{
    public UnityEngine.AudioClip[] fireClips;
    public UnityEngine.AudioClip[] explosionClips;
    protected string m_WeaponId;

    protected void Init(string weaponId)
    {
        m_WeaponId = weaponId;

        if (fireClips.Length == 0)
        {
            return;
        }

        SoundManager.Instance.PlayEffect2NoOverlap(fireClips[UnityEngine.Random.Range(0, fireClips.Length)], 0.5f);
    }

    public void OnDeactive()
    {
        this.gameObject.SetActive(false);
    }

    protected virtual void PlayExplosionSound()
    {
        if (explosionClips.Length == 0)
        {
            return;
        }

        SoundManager.Instance.PlayEffect2NoOverlap(explosionClips[UnityEngine.Random.Range(0, explosionClips.Length)], 0.5f);
    }
}

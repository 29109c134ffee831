/*
 * Moves a bullet along its local Y axis at the speed Init sets, and removes it above the map's top
 * bound or on a boundary trigger. On hitting a BaseObject it deals damage with a push of one tenth
 * of its speed. It plays the explosion sound only when OnHit reports success, and deactivates
 * either way.
 */
using UnityEngine;

public class MachineGunBullet : SecondaryWeaponObject
{
    #region berfore
    #region MonoBehaviour Method

    private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.isActiveAndEnabled)
		{
			if (other.CompareTag("ProjectileBoundary"))
			{
				OnDeactive();
			}
			else
			{
				BaseObject baseObject = other.GetComponentInParent<BaseObject>();
				if (baseObject != null)
				{
					bool success = baseObject.OnHit(new HitInfo(m_Damage, this.transform.position, Vector3.up, m_Speed.y * 0.1f, m_BombId, m_WeaponId, true));
					if (success)
					{
						PlayExplosionSound();
					}
					OnDeactive();
				}
			}
		}
	}

	#endregion

	#region Private Method
	#region berfore
    private void Update()
    {
        Vector3 position = this.transform.position;
        if (position.y > SceneSingleton<StageManager>.Instance.mapBounds.max.y)
        {
            OnDeactive();
        }

        // Translate moves in local space, so a rotated bullet travels along its own up axis.
        transform.Translate(m_Speed * Time.deltaTime);
    }
    #endregion
    #endregion

    #endregion

    #region Public Method

    #region Before
    public void Init(int damage, float speed, int bombId, string weaponId)
    {
        Init(weaponId);

        m_Damage = damage;
        m_Speed.y = speed;
        m_BombId = bombId;
    }

	private int m_Damage;
	private int m_BombId;
	private Vector3 m_Speed = Vector3.zero;
	#endregion

	#endregion
}

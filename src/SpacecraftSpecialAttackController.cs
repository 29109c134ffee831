/*
 * Fires one projectile per start from a fixed point just above the player, using up one shot each
 * time. Init sets the button state and the gauge from the remaining count. Once a shot leaves the
 * weapon unusable, the weapon stops and tells the player the attack has finished.
 */
using UnityEngine;

//宇宙船固有弾が撃てる武器
public class SpacecraftSpecialAttackController : CountSecondaryWeaponController
{
		//エフェクトプレハブ
		public GameObject projectileObject;

		//弾速
		public float bulletSpeed = 3.0f;

		//自機発射したとき弾が戻るまでの時間
		public float bulletStaySpeedRate = 0.3f;

		//自機発射したとき弾が戻り始めるまでの時間
		public float bulletStayTime = 3.0f;

		//着弾後存在する時間
		public float bulletAttackInterval = 1.0f;

		//固定の発射地点
		private readonly Vector3 k_StartPosition = new Vector3(0f, 0.3f);

		public override void Init ()
		{
				base.Init ();
				SetButtonInteractable ();

				SetGageBar ((int)m_RemainedFireCount, SceneSingleton<WeaponManager>.Instance.secondaryWeaponUseCountSlot);
				OnGageBar ();
		}

		public override void StartWeapon (Vector3 position)
		{	
				//効果音再生
				PlayStartWeaponSound ();
				//射撃
				ShotProjectile ();
		}

		public override void StopWeapon ()
		{
				m_Player.OnFinishAttack ();
		}

		//弾発射
		private bool ShotProjectile ()
		{
				GameObject shot = GetObject (projectileObject.name);
				// The offset (0, 0.3) places the shot slightly above the player.
				shot.transform.position = m_Player.transform.position + k_StartPosition;
				SpacecraftSpecialBullet bullet = shot.GetComponent<SpacecraftSpecialBullet> ();
				bullet.Init ((int)damage, bulletAttackInterval, bulletSpeed, bulletStaySpeedRate, bulletStayTime, m_WeaponId);
				DecreaseFireCount ();

				//終了判定
				if (!canUse) {
						StopWeapon ();
						// False tells the caller that the weapon was stopped because no uses
						// remain.
						return false;
				} else {
						return true;
				}
		}
}

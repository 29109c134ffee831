using System;
using UnityEngine;

public class HansDNAProjectile : Projectile {
	public Animator animator;

    public Action<GameObject> onDNADeactive;

    public AudioClip explosionClip;

    public void OnFireSpreadDNA()
    {
        SoundManager.Instance.PlayEffect(explosionClip);
        // Must be assigned before this is triggered; it is invoked without a null check.
        onDNADeactive(gameObject);
        StartDie();
    }

    public override void PostInit()
    {
        base.PostInit();
        animator.SetTrigger(MetaData.idle);
    }

    /// <summary>
    /// Unlike a plain move, life-distance expiry here plays the destroy animation instead of
    /// removing the object at once.
    /// </summary>
    protected override void Update() {
		if (m_isMove == false) {
			return;
		}

		if (m_moveSpeed != 0) {
			transform.Translate(m_moveDirection * m_moveSpeed * Time.deltaTime);
		}

		if (bodyTransform != null && m_rotateSpeed != 0) {
			bodyTransform.Rotate(Vector3.forward, m_rotateSpeed * Time.deltaTime);
		}

		if(m_isNeedLifeDistanceDie) {
			m_moveLifeDistance -= m_moveSpeed * Time.deltaTime;
			if(m_moveLifeDistance <= 0) {
				// 생존 거리 초과로 사망

				if(OnLifeDistanceDie != null) {
					OnLifeDistanceDie(this);
				}

				// Cleared so the expiry callback and destroy trigger fire only once.
				m_isNeedLifeDistanceDie = false;
				animator.SetTrigger(MetaData.destroy);
			}
		}
	}
}

/*
 * A projectile whose flight ends through its animator: it moves and spins like the base
 * projectile, but when its life distance runs out it fires the Destroy trigger instead of dying
 * directly. OnFireSpreadDNA plays the explosion, reports itself through onDNADeactive and starts
 * dying.
 */
using System;
using UnityEngine;

public class HansDNAProjectile : Projectile {
	public Animator animator;

    public Action<GameObject> onDNADeactive;

    public AudioClip explosionClip;

    public void OnFireSpreadDNA()
    {
        SoundManager.Instance.PlayEffect(explosionClip);
        onDNADeactive(gameObject);
        StartDie();
    }

    public override void PostInit()
    {
        base.PostInit();
        animator.SetTrigger(MetaData.Idle);
    }

    protected override void Update() {
		if (isEnableMove == false) {
			return;
		}

		if (speed != 0) {
			transform.Translate(forward * speed * Time.deltaTime);
		}

		if (bodyTransform != null && rotationSpeed != 0) {
			bodyTransform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
		}

		if(isCheckLifeDistance) {
			lifeDistance -= speed * Time.deltaTime;
			if(lifeDistance <= 0) {
				// 생존 거리 초과로 사망

				if(OnLifeDistanceDie != null) {
					OnLifeDistanceDie(this);
				}

				isCheckLifeDistance = false;
				animator.SetTrigger(MetaData.Destroy);
			}
		}
	}
}

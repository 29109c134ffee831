/*
 * Moves a projectile straight along its local up axis and deactivates it when its lifetime runs
 * out, when it hits an object tagged targetTagName, or when it touches a ProjectileBoundary
 * trigger. Init must be called for each launch to reset the speed, lifetime, finished flag and
 * heading.
 */
using UnityEngine;

public class SimpleLifeTimeProjectile : MonoBehaviour
{
    protected bool finished = false;

    private Vector3 _direction;

    private float _speed;
    private float _lifeTime;

    public string targetTagName = "Player";

    private float _angleDegree;

    protected void DisableObject()
    {
        gameObject.SetActive(false);
    }

    protected virtual void SetRotation(float angleDegree)
    {
        // Subtracting 90 turns local up toward the heading, so angle 0 points the projectile along
        // +x and 90 along +y.
        transform.rotation = Quaternion.AngleAxis(angleDegree - 90, Vector3.forward);       //l^ðÊÉðûü³¹é
    }

	public void OnTriggerEnter2D(Collider2D other)
	{
		if (other.isActiveAndEnabled && targetTagName != string.Empty && other.CompareTag(targetTagName))
		{
			BaseObject baseObject = other.GetComponentInParent<BaseObject>();
			if (baseObject != null)
			{
				//ññÉæ³É³½éæ¤       _04lobl
				baseObject.OnHit(new HitInfo(1000, transform.position, Utils.AngleToDirectionVector3(_angleDegree), _speed));
			}

			// This runs even when the hit object has no BaseObject, so any collider with the
			// target tag ends the projectile.
			StartDie();
		}

		if (other.CompareTag("ProjectileBoundary"))     //ŽÊË¥Ì³Ì·ÐÌ^OªÂ¢ÄáéÆ
		{
			this.Deactive();
			return;
		}
	}

    protected void Deactive()
    {
        gameObject.SetActive(false);
    }

    protected virtual void StartDie()
    {
        finished = true;        //»¸ÆÎ Destroy ·éÆàÁ¦éªA ÁÆ ób®«¹Í¸Ì­ü·¼ Destroy ³Ä¢È¢±ÆªÇÜÁÄ¢é.
        this.Deactive();
    }

    protected virtual void Update()
    {
        if (finished) { return; }

        transform.Translate(_direction * _speed * Time.deltaTime);
        _lifeTime -= Time.deltaTime;
        if (_lifeTime <= 0.0f)
        {
            StartDie();
        }
    }

    public virtual void Init(float angleDegree, float speed, float lifeTime)
    {
        _direction = Vector3.up;
        _speed = speed;
        _lifeTime = lifeTime;
        finished = false;
        _angleDegree = angleDegree;
        SetRotation(angleDegree);
    }
}

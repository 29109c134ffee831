/*
 * Moves an explosion along a fixed heading, damages what it touches, leaves a trail explosion
 * roughly every 0.1 seconds, and deactivates once its lifetime has passed.
 */
using UnityEngine;

public class MovingExplosion : MonoBehaviour
{
    protected int _damage;
    protected float _speed;
    /// <summary>
    /// Holds the lifetime set in Init. It is compared against _startExplosionElapsedTime, which
    /// counts the object's age.
    /// </summary>
    protected float _elapsedTime;
    protected Vector3 _direction;
    protected int _bombId;
    protected string _weaponId;

    protected float _startExplosionInterval;
    protected float _startExplosionElapsedTime;

    const float START_EXPLOSION_INTERVAL = 0.1f;

    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.isActiveAndEnabled)
            return;

        BaseObject enemy = other.GetComponentInParent<BaseObject>();
        if( enemy != null )
            enemy.OnHit(new HitInfo(_damage, transform.position, _direction, _speed, _bombId, _weaponId, false));
    }

    public void Init(float angle, float speed, float lifeTime, int damage, int bombId, string weaponId)
    {
        _damage = damage;
        _weaponId = weaponId;
        _speed = speed;
        _elapsedTime = lifeTime;
        _bombId = bombId;
        // Translate in Update works in local space, so this direction is taken relative to the
        // object's own rotation.
        _direction = Utils.AngleToDirection(angle);

        _startExplosionElapsedTime = 0;
        // Because this starts at the interval and not at zero, the first frame only adds time and
        // the first trail spawns on the next frame.
        _startExplosionInterval = START_EXPLOSION_INTERVAL;
    }

    public void OnDeactive()
    {
        gameObject.SetActive(false);
    }

    protected void Update()
    {
        transform.Translate(_direction * _speed * Time.deltaTime);
        if (_elapsedTime < _startExplosionElapsedTime)
        {
            OnDeactive();
        }
        else
        {
            _startExplosionElapsedTime += Time.deltaTime;
        }

        if (START_EXPLOSION_INTERVAL < _startExplosionInterval)
        {
            _startExplosionInterval = 0;
            // StartExplosion is virtual, so subclasses choose which effect each trail step spawns.
            StartExplosion();
        }
        else
        {
            _startExplosionInterval += Time.deltaTime;
        }
    }

    protected virtual void StartExplosion()
    {
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(transform.position, 1.0f);
    }
}

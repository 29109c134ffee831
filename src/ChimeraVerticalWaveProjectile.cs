/*
 * Drives a wave that moves downward at a fixed speed once started, dealing a heavy hit to any
 * Player it touches. Every anfterImageDistance units it shakes the camera and drops a pooled
 * after-image, sometimes with a spark. After-images are held with isLive false while the wave
 * moves. When the wave passes the bottom of the player attack bounds, all of them are set live
 * together and the wave deactivates itself. Init must run first to supply the speed and pool, and
 * OnStartMove begins the motion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChimeraVerticalWaveProjectile : MonoBehaviour
{
    public GameObject firstAfterImageNameObject;
    public GameObject afterImageNameObject;
    public GameObject sparkNameObject;
    public float sparkRate = 0.3f;
    public float anfterImageDistance = 3.3f;
    private ObjectPool _objectPool;
    private List<AutoDeactiveWithAlpha> _particleList = new List<AutoDeactiveWithAlpha>();
    private float _accAfterImageSpawnDistance = 0;
    private float _speed = 0f;
    private bool _isMove = false;
    private bool _isFireAfterImage = false;

    public void OnStartMove()
    {
        _isMove = true;
        // Starting the accumulator at a full interval makes the first after-image spawn on the
        // first moving frame.
        _accAfterImageSpawnDistance = anfterImageDistance;
        _isFireAfterImage = false;
    }

    public void Init(float speed , ObjectPool objectPool)
    {
        this._speed = speed;
        this._isMove = false;
        this._objectPool = objectPool;
        // Drops references to after-images from a previous run so only this run's are released
        // later.
        _particleList.Clear();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.isActiveAndEnabled == false)
        {
            return;
        }

        if (other.CompareTag("Player"))
        {
            BaseObject baseObject = other.GetComponentInParent<BaseObject>();
            if (baseObject != null)
            {
                // Deals a fixed 1000 damage with the hit direction straight down, passing the wave
                // speed as the last argument.
                baseObject.OnHit(new HitInfo(1000, this.transform.position, new Vector3(0, -1), this._speed));
            }
        }
    }

    void Update()
    {

        if (!_isMove)
        {
            return;
        }
        _accAfterImageSpawnDistance += _speed * Time.deltaTime;
        if (_accAfterImageSpawnDistance >= anfterImageDistance)
        {
            SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.1f, 0.017f, true);
            // Subtracting rather than zeroing keeps the remainder, so interval 3.3 and accumulator
            // 3.5 leave 0.2, which keeps spacing even across frame rates.
            _accAfterImageSpawnDistance -= anfterImageDistance;
            AutoDeactiveWithAlpha particle;
            if (_isFireAfterImage)
            {
                _isFireAfterImage = false;
                particle = _objectPool.GetObjectForType(firstAfterImageNameObject.name, transform.position).GetComponent<AutoDeactiveWithAlpha>();
            }
            else
            {
                particle = _objectPool.GetObjectForType(afterImageNameObject.name, transform.position).GetComponent<AutoDeactiveWithAlpha>();
            }
            particle.isLive = false;
            _particleList.Add(particle);

            // Random.value lies in [0, 1], so a sparkRate of 0.3 adds a spark to about 30% of
            // after-images.
            if (sparkRate > UnityEngine.Random.value)
            {
                _objectPool.GetObjectForType(sparkNameObject.name, transform.position);
            }
        }
        this.transform.Translate(0, -this._speed * Time.deltaTime, 0);
        Vector3 nowPosition = this.transform.position;
        // The bottom edge of the player attack bounds marks the end of travel.
        if (nowPosition.y <= StageManager.Instance.playerAttackBounds.min.y)
        {
            foreach (AutoDeactiveWithAlpha particle in _particleList)
            {
                // Releases every after-image spawned during this run at once.
                particle.isLive = true;
            }
            this.gameObject.SetActive(false);
        }
    }
}

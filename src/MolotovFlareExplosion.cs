/*
 * Burns an area as a group of flares led by one big flare, which first deals damage through a
 * separate trigger and then switches every flare to repeated damage at a fixed gap. When the burn
 * time ends, the group fades out and hides. Only the big flare runs Update, pushing colour, bomb
 * id and collider state to each flare in its array, itself included.
 */
using UnityEngine;

public class MolotovFlareExplosion : MonoBehaviour
{
    [Header("Only Big Flare Use, under 2 item")]
    public CircleCollider2D firstDamageCollider;
    public ExplosionHitTrigger firstDamageHitTrigger;

    public string[] targetTagArray;

    int _damage;
    int _bombId;
    string _weaponId;
    bool _isBigFlare;

    float _fireDuration;
    float _elapsedTime;
    float _damageGapTime;
    int _currentFlareCount;
    /// <summary>
    /// Filled only on the big flare. Update walks every slot, so it should hold exactly totalCount
    /// + 1 flares.
    /// </summary>
    MolotovFlareExplosion[] _flareFriendArray;

    SpriteRenderer _spriteRenderer;
    CircleCollider2D _damageCollider;

    public void SetColliderEnable(bool enable)
    {
        _damageCollider.enabled = enable;
    }

    public void InitAsBig(int firstDamage, int continuousDamage, int bombId, string weaponId, int totalCount, float duration, float damageGapTime)
    {
        // Init clears _isBigFlare, so the flag is set after this call and not before.
        Init(continuousDamage, bombId, weaponId);

        _damageGapTime = damageGapTime;
        _fireDuration = duration;
        // One slot for this flare plus totalCount others; e.g. totalCount 4 gives 5 slots.
        _flareFriendArray = new MolotovFlareExplosion[totalCount + 1];
        _isBigFlare = true;

        _currentFlareCount = 0;
        _elapsedTime = 0;

        AddFlareFriend(this);

        firstDamageHitTrigger.Init(firstDamage, bombId, weaponId, targetTagArray);
        firstDamageCollider.enabled = true;
    }

    public void AddFlareFriend(MolotovFlareExplosion flare)
    {
        // Writes the next free slot; a call beyond the array's size throws
        // IndexOutOfRangeException.
        _flareFriendArray[_currentFlareCount++] = flare;
    }

    public void Init(int damage, int bombId, string weaponId)
    {
        _isBigFlare = false;
        _damage = damage;
        _bombId = bombId;
        _weaponId = weaponId;

        SetColor(Color.white);
        Utils.SetSortingOrder(_spriteRenderer);
    }

    public void SetColor(Color color)
    {
        _spriteRenderer.color = color;
    }

    public void DeActive()
    {
        gameObject.SetActive(false);
        SetColliderEnable(false);
    }

    private void OnDisable()
    {
        SetColliderEnable(false);
    }

    public void SetNewBombId(int newBombId)
    {
        _bombId = newBombId;
    }

    private void Awake()
    {
        _spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        _damageCollider = gameObject.GetComponent<CircleCollider2D>();
    }

    private void Update()
    {
        if (!_isBigFlare)
            return;

        _fireDuration -= Time.deltaTime;

        if (_fireDuration <= 0)
        {
            Color targetColor = _spriteRenderer.color;
            // Alpha drops by one per second of frame time, so from Init's white (alpha 1) the
            // group fades out in about one second. Then every flare, this one included, is
            // deactivated.
            targetColor.a -= Time.deltaTime;
            if (targetColor.a <= 0)
            {
                for (int i = 0; i < _flareFriendArray.Length; i++)
                {
                    _flareFriendArray[i].DeActive();
                }
            }
            else
            {
                for (int i = 0; i < _flareFriendArray.Length; i++)
                {
                    _flareFriendArray[i].SetColor(targetColor);
                }
            }
        }
        else
        {
            _elapsedTime += Time.deltaTime;
            if (_elapsedTime > _damageGapTime)
            {
                // Reset to zero rather than reduced by the gap, so any time past the gap is
                // dropped.
                _elapsedTime = 0;

                //Continuous damage need change bomb id for prevent detect hit.
                if (_bombId != -1)
                {
                    WeaponManager.primaryBombId++;
                    int current = WeaponManager.primaryBombId;
                    for (int i = 0; i < _flareFriendArray.Length; i++)
                    {
                        _flareFriendArray[i].SetNewBombId(current);
                    }
                }

                // Runs on the first gap: the first-damage trigger is turned off and every flare's
                // own collider is turned on for the continuous damage.
                if (!_damageCollider.enabled)
                {
                    firstDamageCollider.enabled = false;
                    for (int i = 0; i < _flareFriendArray.Length; i++)
                    {
                        _flareFriendArray[i].SetColliderEnable(true);
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.isActiveAndEnabled)
            return;

        // A null or empty tag list accepts any collider; otherwise one matching tag is enough.
        bool hit = targetTagArray == null || targetTagArray.Length == 0;
        if (!hit)
        {
            for (int i = 0; i < targetTagArray.Length; ++i)
            {
                if (collision.CompareTag(targetTagArray[i]))
                {
                    hit = true;
                    break;
                }
            }
        }

        if (!hit)
            return;

        BaseObject target = collision.GetComponentInParent<BaseObject>();
        if (target == null)
            return;

        // The big flare passes 2.0 as the fourth HitInfo value and the other flares pass 0.
        if (_isBigFlare)
            target.OnHit(new HitInfo(_damage, transform.position, Vector2.zero, 2.0f, _bombId, _weaponId, true));
        else
            target.OnHit(new HitInfo(_damage, transform.position, Vector2.zero, 0.0f, _bombId, _weaponId, true));
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Repeats the hit for every physics step that a collider stays inside the fire.
        OnTriggerEnter2D(collision);
    }
}

/*
 * Wraps an ObjectPool found on this object or below it, and acts on the pooled objects, which are
 * the pool transform's direct children. Some methods pass straight through to the pool to fetch,
 * count or load entries by name. The others walk the children, keep the active ones (by exact name
 * when an objectType is given), and act on the MovingObject in each child's hierarchy: they start
 * play, hit it with its hp, deactivate it, or add up its currentHp. The pool is looked up in
 * Awake, so every method except Reset needs Awake to have run and a pool to exist.
 */
using UnityEngine;

public class ObjectPoolController : MonoBehaviour {

    protected ObjectPool pool;

    /// <summary>
    /// Searches only while pool is unset, so a reference assigned earlier by a subclass or the
    /// inspector is kept; GetComponentInChildren checks this object itself before its descendants.
    /// </summary>
    protected virtual void Awake() {
        if (pool == null) {
            pool = GetComponentInChildren<ObjectPool>();
        }
    }

    /// <summary>
    /// Adds an entry only when the pool holds fewer objects under the prefab's name than count:
    /// with 3 held and count 5 it calls AddEntry(gameObject, 5, willGrow), and with 5 held it does
    /// nothing.
    /// </summary>
    public virtual void Load(GameObject gameObject, int count, bool willGrow = true) {
        if (pool.GetObjectCount(gameObject.name) < count)
            pool.AddEntry(gameObject, count, willGrow);
    }

    public GameObject GetObject(string objectType) {
        return pool.GetObjectForType(objectType);
    }

    /// <summary>
    /// Adds up currentHp, cut to an int for each object, over active children named objectType;
    /// inactive children and those without a MovingObject add nothing. For example, hp values 2.7
    /// and 3.5 give 2 + 3 = 5, and no matches give 0.
    /// </summary>
    public int GetScore(string objectType) {
        int score = 0;
		Transform childTransform;
		MovingObject trashBase;
        for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf && childTransform.name == objectType) {
				trashBase = childTransform.GetComponentInChildren<MovingObject>();
				if (trashBase != null) {
					score += (int)trashBase.currentHp;
				}
			}
        }
        return score;
    }

    /// <summary>
    /// Deactivates the pool's children through Utils; the null check lets this run even when Awake
    /// found no pool.
    /// </summary>
    public virtual void Reset () {
		if (pool != null) {
            Utils.DeactiveChildrens(pool.transform);
        }
    }

    /// <summary>
    /// Affects only Invoke calls and coroutines started on this component, not those running on
    /// pooled objects.
    /// </summary>
    protected virtual void OnDisable () {
        CancelInvoke();
        StopAllCoroutines();
    }

    /// <summary>
    /// Deactivates matching children directly, so no OnHit handling runs on them, unlike
    /// KillMovingObjects.
    /// </summary>
    public void DisableObjects(string objectType)
    {
		Transform childTransform;

        // Deactivating a child leaves childCount and the sibling order unchanged, so indexing
        // stays valid while the loop runs.
        for (int i = 0; i < pool.transform.childCount; i++)
        {
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf && childTransform.name == objectType)
            {
				childTransform.gameObject.SetActive(false);
			}
        }
    }

	/// <summary>
	/// GetComponentInChildren returns the first MovingObject in the child or its descendants.
	/// </summary>
	public void StartPlayMovingObjects(string objectType)
	{
		Transform childTransform;
        MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf && childTransform.name == objectType)
			{
				trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                trashBase.StartPlay();
			}
		}
	}

	/// <summary>
	/// Works like StartPlayMovingObjects but ignores names and skips children with no MovingObject.
	/// </summary>
	public void StartPlayAllMovingObjects()
	{
		Transform childTransform;
		MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf)
			{
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                if(trashBase) trashBase.StartPlay();
			}
		}
	}

    /// <summary>
    /// Pending invokes and coroutines are stopped first, then each matching object gets a hit whose
    /// damage is its hp field, not currentHp, cut to an int, at the child's position.
    /// </summary>
    public void KillMovingObjects(string objectType)
	{
        CancelInvoke();
        StopAllCoroutines();
		Transform childTransform;
        MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf && childTransform.name == objectType)
			{
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                trashBase.OnHit(new HitInfo((int)trashBase.hp, childTransform.position));
			}
		}
    }

	/// <summary>
	/// Has the same effect as DisableObjects.
	/// </summary>
	public void KillObjects(string objectType)
	{
		Transform childTransform;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf && childTransform.name == objectType)
			{
				childTransform.gameObject.SetActive(false);
			}
		}
    }

    /// <summary>
    /// Hits every active child that has a MovingObject, whatever its name.
    /// </summary>
    public void KillAllMovingObjects()
	{
        CancelInvoke();
        StopAllCoroutines();
		Transform childTransform;
		MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf)
			{
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
				if(trashBase) trashBase.OnHit(new HitInfo((int)trashBase.hp, childTransform.position));
			}
		}
	}

    /// <summary>
    /// Computes the same sum as GetScore.
    /// </summary>
    public int GetMovingObjectsCurrentHp(string objectType)
	{
        int hp = 0;
		Transform childTransform;
		MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf && childTransform.name == objectType)
			{
				trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                if (trashBase != null)
                    hp += (int)trashBase.currentHp;
			}
		}
        return hp;
    }

    /// <summary>
    /// Same rounding as GetScore, but summed over every active child regardless of name.
    /// </summary>
    public int GetAllMovingObjectsCurrentHp()
    {
        int hp = 0;
		Transform childTransform;
		MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf)
			{
				trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                if (trashBase != null)
                    hp += (int)trashBase.currentHp;
			}
		}
        return hp;
    }

    /// <summary>
    /// Same as GetObject.
    /// </summary>
    public GameObject Get(string objectType)
    {
        return pool.GetObjectForType(objectType);
    }

    public int CountObjects(string objectType) 
    {
        return pool.GetObjectCount(objectType);
    }

    public void StartMovingObjects(string objectType)
    {
        Transform childTransform;
        MovingObject trashBase;

        for (int i = 0; i < pool.transform.childCount; i++)
        {
            childTransform = pool.transform.GetChild(i);
            if (childTransform.gameObject.activeSelf && childTransform.name == objectType)
            {
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                trashBase.StartPlay();
            }
        }
    }

    /// <summary>
    /// Forwards to the same pool call as CountObjects.
    /// </summary>
    public int GetObjectCount(string objectType)
    {
        return pool.GetObjectCount(objectType);
    }

    /// <summary>
    /// Same steps as KillMovingObjects.
    /// </summary>
    public void KillObjectsMovingObjects(string objectType)
	{
        CancelInvoke();
        StopAllCoroutines();
		Transform childTransform;
        MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf && childTransform.name == objectType)
			{
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                trashBase.OnHit(new HitInfo((int)trashBase.hp, childTransform.position));
			}
		}
    }

    /// <summary>
    /// Same steps as StartPlayAllMovingObjects.
    /// </summary>
    public void StartPlayAllObjects()
	{
		Transform childTransform;
		MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf)
			{
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                if(trashBase) trashBase.StartPlay();
			}
		}
	}

    /// <summary>
    /// Does the same as KillAllMovingObjects: each active MovingObject is hit with its full hp
    /// rather than paused.
    /// </summary>
    public void StopAllMovingObjects()
	{
        CancelInvoke();
        StopAllCoroutines();
		Transform childTransform;
		MovingObject trashBase;

		for (int i = 0; i < pool.transform.childCount; i++)
		{
			childTransform = pool.transform.GetChild(i);
			if (childTransform.gameObject.activeSelf)
			{
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
				if(trashBase) trashBase.OnHit(new HitInfo((int)trashBase.hp, childTransform.position));
			}
		}
	}

    /// <summary>
    /// Scheduled calls are cancelled before Reset deactivates the pool's children, so none fire
    /// during the reset; because Reset is virtual, a subclass override runs here.
    /// </summary>
    public virtual void Init()
    {
        CancelInvoke();
        StopAllCoroutines();
        Reset();
    }

    /// <summary>
    /// Gives the same total as GetAllMovingObjectsCurrentHp.
    /// </summary>
    public int GetMySum()
    {
        int hp = 0;
        Transform childTransform;
        MovingObject trashBase;

        for (int i = 0; i < pool.transform.childCount; i++)
        {
            childTransform = pool.transform.GetChild(i);
            if (childTransform.gameObject.activeSelf)
            {
                trashBase = childTransform.GetComponentInChildren<MovingObject> ();
                 if (trashBase != null)
                    hp += (int)trashBase.currentHp;
            }
        }
        return hp;
    }
}

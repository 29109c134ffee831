/*
 * Spawns a column of projectiles that zigzags sideways while stepping down from where the attack
 * began. Init or Setup stores the layout. Fire captures the attack position, picks a random start
 * step and direction, and starts a coroutine that makes one projectile per wave, waveSpawnInterval
 * apart. StopSpawning, Reset and OnDisable each stop that coroutine.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ProjectileController))]
public class VerticalWaveSpawnProjectiles : MonoBehaviour
{
	public GameObject nameObject;

	public AudioClip spawnClip;

	public int audioPlayPerSpawnCount = 3;

	private ProjectileController cachedProjectileController;

	private Transform attackTransform;

	private Vector3 firePosition;

	private float spawnDistanceX;

	private int widthBand;

	private float spawnDistanceY;

	private int waveSpawnCount;

	private int spawnDirection;

	private float waveSpawnInterval;

	private int currentStep;

	private void Awake()
	{
		cachedProjectileController = GetComponent<ProjectileController>();
	}

	public void Init(Transform attackTransform, float spawnDistanceX, int widthBand, float spawnDistanceY, int waveSpawnCount, float waveSpawnInterval)
	{
		this.attackTransform = attackTransform;
		this.spawnDistanceX = spawnDistanceX;
		this.widthBand = widthBand;
		this.spawnDistanceY = spawnDistanceY;
		this.waveSpawnCount = waveSpawnCount;
		this.waveSpawnInterval = waveSpawnInterval;
	}

	public void Setup(Transform attackTransform, float spawnDistanceX, int widthBand, float spawnDistanceY, int waveSpawnCount, float waveSpawnInterval)
	{
		this.attackTransform = attackTransform;
		this.spawnDistanceX = spawnDistanceX;
		this.widthBand = widthBand;
		this.spawnDistanceY = spawnDistanceY;
		this.waveSpawnCount = waveSpawnCount;
		this.waveSpawnInterval = waveSpawnInterval;
	}

	public void Fire()
	{
		// attackTransform is set only by Init or Setup, so before either has run this logs an
		// error and nothing spawns.
		if (attackTransform == null)
		{
			Debug.LogError("MultiCircleSpawnProjectiles is not Initiallized");
			return;
		}
		if (Random.value > 0.5f)
		{
			spawnDirection = 1;
		}
		else
		{
			spawnDirection = -1;
		}
		// The int Random.Range excludes its upper bound, so the start step lies in -widthBand+1 to
		// widthBand-2. For example, widthBand 3 gives -2, -1, 0 or 1.
		currentStep = Random.Range(-widthBand + 1, widthBand - 1);
		// The position is copied once, so every wave uses this starting point even if
		// attackTransform moves later.
		firePosition = attackTransform.position;
		StartCoroutine(SpawnProjectiles());
	}

	public void FireReversed()
	{
		if (attackTransform == null)
		{
			Debug.LogError("MultiCircleSpawnProjectiles is not Initiallized");
			return;
		}
		if (Random.value > 0.5f)
		{
			spawnDirection = 1;
		}
		else
		{
			spawnDirection = -1;
		}
		currentStep = Random.Range(-widthBand + 1, widthBand - 1);
		firePosition = attackTransform.position;
		StartCoroutine(SpawnProjectiles());
	}

	private IEnumerator SpawnProjectiles()
	{
		for (int i = 0; i < waveSpawnCount; i++)
		{
			// The first wave spawns at once, and each later wave waits waveSpawnInterval.
			if (i > 0)
			{
				yield return new WaitForSeconds(waveSpawnInterval);
			}
			MakeWave(i);
		}
	}

	public void StopSpawning()
	{
		StopAllCoroutines();
	}

	private void OnDisable()
	{
		Reset();
	}

	public void Reset()
	{
		StopAllCoroutines();
	}

	private void MakeWave(int index)
	{
		Vector3 position = firePosition;
		// The direction flips before stepping once the step is at an edge, so the step bounces
		// between -widthBand and widthBand. With widthBand 3, step 2 and direction 1, the steps
		// run 3, 2, 1, 0, -1, -2, -3, -2.
		if (Mathf.Abs(currentStep) >= widthBand)
		{
			spawnDirection *= -1;
		}
		currentStep += spawnDirection;
		position.x += currentStep * spawnDistanceX;
		// Each wave index drops one spawnDistanceY, so wave 0 sits at the fire height.
		position.y -= (float)index * spawnDistanceY;
		cachedProjectileController.StartProjectile(nameObject.name, position, 0f, 0f, 0f, true, 0f, false, false);
		// At the default of 3, the sound plays on waves 0, 3, 6 and so on. audioPlayPerSpawnCount
		// must be nonzero for this modulo.
		if (index % audioPlayPerSpawnCount == 0)
		{
			SoundManager.Instance.PlayEffect(spawnClip);
		}
	}
}

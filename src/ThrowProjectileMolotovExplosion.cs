/*
 * Turns a thrown molotov's impact into one big flare with a scatter of small flares around it.
 * Awake preloads the explosion objects so StartExplosion can start them by prefab name. The big
 * flare gets the count and duration, and each small flare is linked to it through AddFlareFriend.
 */
using UnityEngine;

public class ThrowProjectileMolotovExplosion : ThrowProjectileExplosion
{
	public AudioClip explosionClip;

	public int explosionCount = 5;

	public float explosionRadius = 0.7f;

	public float explosionDurationTime = 3f;

	public GameObject flareBigExplosionObject;

	public GameObject flareSmallExplosionObject;

	private void Awake()
	{
		SceneSingleton<ExplosionManager>.Instance.Load(flareBigExplosionObject, 1, true);
		// Loads twice explosionCount small flares (10 at the default of 5), while one
		// StartExplosion starts explosionCount of them.
		SceneSingleton<ExplosionManager>.Instance.Load(flareSmallExplosionObject, explosionCount * 2, true);
	}

	public override void StartExplosion()
	{
		Vector2 vector = base.transform.position;
		MolotovFlareExplosion component = SceneSingleton<ExplosionManager>.Instance.StartExplosion(flareBigExplosionObject.name, vector).GetComponent<MolotovFlareExplosion>();
		component.InitAsBig(1000, 1000, -1, string.Empty, explosionCount, explosionDurationTime, 0.1f);
		SoundManager.Instance.PlayEffect(explosionClip);
		for (int i = 0; i < explosionCount; i++)
		{
			// The angle spans 0 to pi, so the sine is never negative and small flares land only in
			// the upper half-circle. Distance is 20% to 100% of explosionRadius, which is 0.14 to
			// 0.7 at the defaults.
			float num = Random.value * 3.14159274F;
			float num2 = Random.Range(0.2f, 1f) * explosionRadius;
			Vector2 vector2 = default(Vector2);
			vector2.x = Mathf.Cos(num) * num2;
			vector2.y = Mathf.Sin(num) * num2;
			MolotovFlareExplosion component2 = SceneSingleton<ExplosionManager>.Instance.StartExplosion(flareSmallExplosionObject.name, vector2 + vector).GetComponent<MolotovFlareExplosion>();
			component2.Init(1000, -1, string.Empty);
			component.AddFlareFriend(component2);
		}
	}
}

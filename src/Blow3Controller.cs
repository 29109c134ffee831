/*
 * Builds one big Blow and blowSmallCount small Blows as children, leaving only the big one active
 * after Init. When the big one dies it calls StartSmallBlows, which activates the small ones at
 * its position and gives each a start point on a ring around it.
 */
using UnityEngine;

public class Blow3Controller : EnemyController {

	[Header("Blow3Controller")]
	public GameObject blowBigPrefab;
	public GameObject blowSmallPrefab;
	public int		blowSmallCount	= 3;

	const float k_blowSmallGenerateMinRadius = 1f;
	const float k_blowSmallGenerateMaxRadius = 3f;

	public override void Init ()
	{
		// Children are created only while the array is empty, so a later Init reuses the existing
		// instances.
		if(subEnemyObjectArray.Length == 0) {
			subEnemyObjectArray = new EnemyObject[1 + blowSmallCount];

			GameObject go = Instantiate(blowBigPrefab) as GameObject;
			go.transform.SetParent(transform, false);
			subEnemyObjectArray[0] = go.GetComponentInChildren<EnemyObject>();
			Blow blow = subEnemyObjectArray[0].GetComponent<Blow>();
			blow.blow3Controller = this;
			blow.SetMovePattern(Blow.MovePattern.ForwardAndForward);
			
			for(int i = 0; i < blowSmallCount; i++) {
				go = Instantiate(blowSmallPrefab) as GameObject;
				go.transform.SetParent(transform, false);
				subEnemyObjectArray[1 + i] = go.GetComponentInChildren<EnemyObject>();
				blow = subEnemyObjectArray[1 + i].GetComponent<Blow>();
				blow.blow3Controller = this;
				// The modulo applies before the add: small blows 0, 1, 2, 3 get patterns 1, 2, 3,
				// 1 (BackwardAndForward, ForwardAndBackward, RandomTarget, BackwardAndForward).
				blow.SetMovePattern((Blow.MovePattern)(1 + i % 3));
			}
		}
		base.Init ();

		// Index 0 is the big blow; the small ones wait idle and inactive until StartSmallBlows.
		for(int i = 0; i < subEnemyObjectArray.Length; i++) {
			if(i == 0) {
				subEnemyObjectArray[i].gameObject.SetActive(true);
			} else {
				subEnemyObjectArray[i].SetIdleAnimationAndDeActive();
			}
		}
	}

	public void StartSmallBlows() {
		float angle = 0;
		float radius = 0;
		Blow blow = null;
		for(int i = 1; i < subEnemyObjectArray.Length; i++) 
		{
			subEnemyObjectArray[i].gameObject.SetActive(true);
			// Angles are evenly spaced from straight down; with three small blows they are -90, 30
			// and 150 degrees.
			angle = -90f + 360f / (subEnemyObjectArray.Length - 1) * (i - 1);
			radius = Random.Range(k_blowSmallGenerateMinRadius, k_blowSmallGenerateMaxRadius);
			subEnemyObjectArray[i].transform.position = subEnemyObjectArray[0].transform.position;
			blow = subEnemyObjectArray[i].GetComponent<Blow>();
			// Each small blow starts on the big one and glides out to a point 1 to 3 units away in
			// BeforeAttack.
			blow.smallBlowStartPosition = subEnemyObjectArray[0].transform.position + radius * Utils.AngleToDirection(angle);
			blow.SetState(MovingObject.State.BeforeAttack);
		}
	}
}

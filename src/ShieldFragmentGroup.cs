/*
 * Scatters a set of shield fragments. Awake records each fragment's local offset, and Init
 * reactivates the fragments at those offsets around a world position and launches each roughly
 * along the hit direction at a random speed.
 */
using UnityEngine;

public class ShieldFragmentGroup : MonoBehaviour
{
	public DropObject[] shieldFragmentArray;
	public float maxSpeed = 10f;
	public float minSpeed = 1f;

	private Vector3[] m_Positions;

	private void Awake()
	{
		m_Positions = new Vector3[shieldFragmentArray.Length];

		for (int i = 0; i < shieldFragmentArray.Length; i++)
		{
			m_Positions[i] = shieldFragmentArray[i].transform.localPosition;
		}
	}

	public void Init(Vector3 position, Vector3 hitDirection, float speed)
	{
		speed = Mathf.Min(speed, maxSpeed);
		speed = Mathf.Max(speed, minSpeed);

		for (int i = 0; i < shieldFragmentArray.Length; i++)
		{
			shieldFragmentArray[i].gameObject.SetActive(true);

			// Each direction component is jittered by up to 1 on either side of the hit direction.
			Vector3 direction = new Vector3(Random.Range(hitDirection.x - 1f, hitDirection.x + 1f), Random.Range(hitDirection.y - 1f, hitDirection.y + 1f));
			shieldFragmentArray[i].Init(m_Positions[i] + position, direction, Random.Range(speed * 1.5f, speed * 4f), 0, Mathf.Max(1.5f, speed));
		}
	}
}

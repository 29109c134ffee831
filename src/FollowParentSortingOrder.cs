/*
 * Copies the parent SpriteRenderer's sorting order onto this one every frame, in the editor too;
 * the parent must have a SpriteRenderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FollowParentSortingOrder : MonoBehaviour
{
	private SpriteRenderer spriteRenderer;
	private SpriteRenderer parentRenderer;

	private void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer>();
		parentRenderer = transform.parent.GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		spriteRenderer.sortingOrder = parentRenderer.sortingOrder;
	}
}

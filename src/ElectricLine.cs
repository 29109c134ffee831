/*
 * Runs an electrified hazard that switches between a resting sprite and a looping animation. Only
 * while it is on is its trigger collider enabled, and a player who touches it then is electrified
 * and hit. Init sets the animation phase and leaves the hazard off.
 */
using UnityEngine;

public class ElectricLine : BaseObject
{
	private static readonly Color hitColor = new Color (0.956f, 0.925f, 0.647f);

	private const float activeInterval = 0.1f;
	public Sprite[] activeSpriteArray;
	public Transform bodyTransform;
	private Collider2D myCollider2D;
	private SpriteRenderer mySpriteRenderer;
	private Sprite originalSprite;
	private bool isActive;
	private int spriteIndex;

	public void SetActiveElectricity()
	{
		isActive = true;
		myCollider2D.enabled = true;
		mySpriteRenderer.sprite = activeSpriteArray [spriteIndex];

		// Schedules itself again by name every 0.1 seconds, so one call keeps the frames cycling
		// until SetDeactiveElectricity cancels it. Renaming the method breaks both strings.
		Invoke ("SetActiveElectricity", activeInterval);

		spriteIndex++;
		if (spriteIndex >= activeSpriteArray.Length)
		{
			spriteIndex = 0;
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (isActive && other.CompareTag ("Player"))
		{
			Player player = other.GetComponentInParent<Player> ();
			// A player who is already electrified or dead is ignored, so overlapping contacts do
			// not stack hits.
			if (player.isElec || player.IsDead ())
			{
				return;
			}

			player.StartElec (1f, hitColor);
			player.OnHit (new HitInfo (1000, this.transform.position, Vector3.zero, 0f));
		}
	}

	protected override void Awake ()
	{
		mySpriteRenderer = bodyTransform.GetComponent<SpriteRenderer> ();
		myCollider2D = GetComponent<Collider2D> ();
		originalSprite = mySpriteRenderer.sprite;
		ChangeSortingOrder ();

		invincible = true;
	}

	public void SetDeactiveElectricity()
	{
		isActive = false;
		myCollider2D.enabled = false;
		mySpriteRenderer.sprite = originalSprite;
		CancelInvoke ("SetActiveElectricity");
	}

	private void ChangeSortingOrder()
	{
		// Objects lower on screen draw in front. For example, y = 2.5 gives sorting order -250 and
		// y = 1 gives -100.
		mySpriteRenderer.sortingOrder = (int)(this.transform.position.y * -100);
	}

	public void Init(int startSpriteIndexOffset)
	{
		base.Init ();

		// Wraps the offset so neighbouring lines can animate out of step. For example, offset 5
		// with 4 sprites starts at index 1.
		spriteIndex = startSpriteIndexOffset % activeSpriteArray.Length;
		SetDeactiveElectricity ();
	}
}

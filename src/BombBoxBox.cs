/*
 * One box on the bomb-box conveyor. Its index counts down toward the firing slot at 0, and its
 * position is worked out from that index. Each time it wraps past the end it rolls a new good or
 * bad look.
 */
using UnityEngine;

public class BombBoxBox : MonoBehaviour {

	public int currentIndex;
	public GameObject wick;
	public Sprite goodBoxSprite;
	public Sprite badBoxSporite;

	SpriteRenderer spriteRenderer;

	BombBoxConveyor conveyor;
	bool _isGoodBox;

	const int AHEAD_CHECK_COUNT = -3;

	public bool	 isGoodBox { get { return _isGoodBox; } }

	public void Init(BombBoxConveyor conveyor) {
		spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
		this.conveyor = conveyor;
		ResetPosition();
	}

	void ResetGoodOrBad() {
		// Rolls good with probability goodBoxRate. If bombBox.AddedBox returns false, the opposite
		// kind is registered instead, and the second result is not checked.
		_isGoodBox = (Random.value <= conveyor.bombBox.goodBoxRate);

		if(!conveyor.bombBox.AddedBox(_isGoodBox)) {
			_isGoodBox = !_isGoodBox;
			conveyor.bombBox.AddedBox(_isGoodBox);
		}

		spriteRenderer.enabled = true;
		if(_isGoodBox) {
			spriteRenderer.sprite = goodBoxSprite;
		}
		else{
			spriteRenderer.sprite = badBoxSporite;
		}

		wick.SetActive(false);
	}

	public void Explosion()
	{
		spriteRenderer.enabled = false;
	}

	public void Success()
	{
		wick.SetActive(true);
	}

	/// <summary>
	/// Sub-steps the box between index changes. With moveSpeed (-0.1,0), conveyor checkPerMove 2,
	/// index 3 and step 1, the position is attackPosition plus (0.5,0), so boxes slide left toward
	/// the slot.
	/// </summary>
	public void MoveLeft(int checkPerMove) {
		transform.localPosition = conveyor.attackPosition - conveyor.moveSpeed * (conveyor.checkPerMove * currentIndex - checkPerMove);
	}

	public bool CheckCanFire()
	{
		currentIndex--;
		// At index -3 or lower the box wraps by the box count, so with 5 boxes -3 becomes 2, and
		// it gets a fresh position and look.
		if(AHEAD_CHECK_COUNT >= currentIndex) {
			ResetIndex();
			ResetPosition();
			return false;
		}

		return (currentIndex == 0);
	}

	void ResetIndex() {
		currentIndex += conveyor.boxs.Length;
	}

	void ResetPosition() {
		transform.localPosition = conveyor.attackPosition - conveyor.moveSpeed * (conveyor.checkPerMove * currentIndex);
		ResetGoodOrBad();
	}
}

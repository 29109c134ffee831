/*
 * Moves a row of child boxes on a timer. Each fireCheckInterval tick slides every box one
 * sub-step, and every checkPerMove ticks each box steps its index down. When a box reaches slot 0,
 * the animator stops and bombBox.CheckFire is called.
 */
using UnityEngine;

public class BombBoxConveyor : MonoBehaviour {

	public BombBox bombBox;
	public Vector3 moveSpeed = new Vector3(-0.1f, 0f);
	public int checkPerMove = 2;
	public int startIndex = 2;
	public float fireCheckInterval = 0.03f;

	Animator animator;

	Vector3 _attackPosition = new Vector3(-0.09f, 0.1f);
	int _checkCount;
	float _elapseTime;

	public Vector3 attackPosition { get { return _attackPosition; } }
	public BombBoxBox[] boxs { get; private set; }


	public void Init() {
		animator = gameObject.GetComponent<Animator>();

		boxs = new BombBoxBox[transform.childCount];
		for(int i = 0; i < transform.childCount; ++i) {
			boxs[i] = transform.GetChild(i).GetComponent<BombBoxBox>();
			// Children get consecutive indices from startIndex, so child order sets their spacing
			// along the belt.
			boxs[i].currentIndex = startIndex + i;
			boxs[i].Init(this);
		}

		animator.speed = 0;
	}

	public void StartGame() {
		animator.speed = 1;
		_checkCount = 0;
		_elapseTime = 0;
	}

	public void UpdateChkeTime() {
		_elapseTime += Time.deltaTime;
		if (_elapseTime >= fireCheckInterval) {
			// Subtracting the interval keeps the leftover time instead of dropping it.
			_elapseTime -= fireCheckInterval;
			_checkCount++;
			for(int i = 0; i < boxs.Length; ++i) {
				boxs[i].MoveLeft(_checkCount);
			}
			if (_checkCount >= checkPerMove) {
				bool isAnyCanFire = false;
				_checkCount = 0;
				for(int i = 0; i < boxs.Length; ++i) {
					// Uses |= rather than || so CheckCanFire runs on every box and all indices
					// stay in step.
					isAnyCanFire |= boxs[i].CheckCanFire();
				}
				if (isAnyCanFire) {
					animator.speed = 0; // 멈쳐
					bombBox.CheckFire();
				}
			}
		}
	}

	/// <summary>
	/// Checks the box in slot 0: a good box gives true, and a bad box or no box gives false. With
	/// the flag set, a good box shows its wick and a bad box hides.
	/// </summary>
	public bool IsGoodBox(bool explosionIfBadBox = false) {
		for (int i = 0; i < boxs.Length; i++) {
			if (boxs[i].currentIndex == 0)
			{
				if(boxs[i].isGoodBox) {
					if(explosionIfBadBox)
						boxs[i].Success();
					return true;
				}
				else {
					if(explosionIfBadBox)
						boxs[i].Explosion();
					break;
				}
			}
		}
		return false;
	}
}

/*
 * Snaps a ScrollRect's content to whole multiples of cellSize along one axis after a drag.
 * OnBeginDrag records the start position once and turns on elastic bounds, and OnEndDrag arms a
 * velocity check. Update waits until inertia on the chosen axis drops below movementStopVelocity;
 * VelocityDraging then stops the scroll and picks a target. Update eases the content toward that
 * target, and StopMoveing pins it there.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]


public class UICenterOnChild : UnityEngine.EventSystems.EventTrigger
{

	public ScrollRect targetScrollRect; // スナップの対象となるScrollRect

	private RectTransform targetScrollContent;   // スナップ対象となるScrollRectのコンテンツ


	public GridLayoutGroup.Axis type = GridLayoutGroup.Axis.Vertical;   // X方向にそろえる場合かY方向に揃えるか過多のフラグ

	public float movementStopVelocity = 1000;	// 慣性移動を停止させる速度の上限
												// この値より移動速度がゆっくりになったら、吸着したい要素に向かって移動する

	public float cellSize;    // リストの要素一つ分の幅

	private bool m_IsMoveing;	// 吸着に向かって移動しているフラグ
	private bool m_IsCheckingVelocity; // Velocity をチェックしているフラグ
	private float m_StartPosition;	// ドラッグ開始地点
	private float m_TargetPosition; // 目的地として移動する位置
	private Vector3 m_MovingPosition; // 移動中の位置

	private int m_MinIndex;
	/// <summary>
	/// m_MaxIndex is never assigned in this class, so it stays 0 and the chosen index is capped at
	/// 0.
	/// </summary>
	private int m_MaxIndex;


	// ドラッグ終了イベントを受け取る（イベントハンドラ）
	public override void OnEndDrag(PointerEventData eventData)
	{

		// 移動中かどうかを確認させる
		m_IsCheckingVelocity = true;

		// Scrollが動いているフラグをオフにする
		m_IsMoveing = false;


	}


	// Use this for initialization
	void Start()
	{

		m_IsMoveing = false;
		m_IsCheckingVelocity = false;
		// float.MaxValue marks the start as unset. OnBeginDrag records it only while it is unset
		// and nothing here resets it, so every snap is measured from the first drag's start.
		m_StartPosition = float.MaxValue;
		targetScrollContent = targetScrollRect.content;

		// Scrollが動いている時は跳ね返りを無効にしておく
		targetScrollRect.movementType = ScrollRect.MovementType.Unrestricted;

		// 慣性はONにしておく
		targetScrollRect.inertia = true;
	}

	// ドラッグ開始イベントを受け取る（イベントハンドラ）
	public override void OnBeginDrag(PointerEventData eventData)
	{

		if (m_StartPosition == float.MaxValue)
		{

			if (type == GridLayoutGroup.Axis.Vertical)
			{

				m_StartPosition = targetScrollRect.content.anchoredPosition.y;

			}
			else
			{

				m_StartPosition = targetScrollRect.content.anchoredPosition.x;
			}
		}

		// Scrollが動いている時は跳ね返りをONにしておく
		targetScrollRect.movementType = ScrollRect.MovementType.Elastic;
		targetScrollRect.elasticity = 0.1f;

		// Beginイベントで比較的に各フラグも初期化しておく
		m_IsMoveing = false;
		// Clearing both flags cancels any snap in progress when a new drag begins.
		m_IsCheckingVelocity = false;

	}


	void StopMoveing()
	{

		targetScrollContent.anchoredPosition = m_MovingPosition;
		m_IsMoveing = false;
		m_IsCheckingVelocity = false;

	}

	void VelocityDraging()
	{

		// velocity 中 -> Scroll中
		m_IsMoveing = true;

		// velocity チェック -> OFF
		m_IsCheckingVelocity = false;

		// Scorll中は跳ね返り無効
		targetScrollRect.movementType = ScrollRect.MovementType.Unrestricted;
		targetScrollRect.elasticity = 0;

		// Scroll止める
		targetScrollRect.StopMovement();


		float scrollPosition;

		// Scrollが止まった地点を算出
		if (type == GridLayoutGroup.Axis.Vertical)
		{

			scrollPosition = targetScrollContent.anchoredPosition.y;	// 縦方向のScroll

		}
		else
		{

			scrollPosition = targetScrollContent.anchoredPosition.x;	// 横方向のScroll

		}

		// スクロールの開始位置からの差分を算出
		// 分かりやすく言うと、「止まったところから、どれだけ移動してたか」
		float diffMount = m_StartPosition - scrollPosition;

		// 『セルのサイズ×子の数 - スクロールビューのサイズ』
		Vector2 viewSize = targetScrollRect.GetComponent<RectTransform>().rect.size;
		// Example: view 500, cellSize 100 and 8 children give 5 - 8 - 1 = -4. Dragging the content
		// 230 past the start makes diffMount -230 and moveIndex round(-2.3) = -2, which lies
		// within -4..0, so the target is start + 200.
		m_MinIndex = Mathf.FloorToInt((type == GridLayoutGroup.Axis.Vertical ? viewSize.y : viewSize.x) / cellSize) - targetScrollContent.childCount - 1;

		// 差分をセルのサイズで割って、移動方向に一つ送[1 ~ -1]
		int moveIndex =
			Mathf.RoundToInt(diffMount / cellSize);

		// いずれか大きい方
		moveIndex = Mathf.Max(m_MinIndex, moveIndex);

		// 小さい方を取得
		moveIndex = Mathf.Min(m_MaxIndex, moveIndex);

		// +0 ~ -1 の位置に移動する
		m_TargetPosition =
			-moveIndex * cellSize + m_StartPosition;


	}

	void Update()
	{
		if (m_IsCheckingVelocity)
		{

			if (type == GridLayoutGroup.Axis.Vertical)
			{
				if (Mathf.Abs(targetScrollRect.velocity.y) < movementStopVelocity)
				{
					VelocityDraging();
				}
			}
			else
			{
				if (Mathf.Abs(targetScrollRect.velocity.x) < movementStopVelocity)
				{
					VelocityDraging();
				}
			}
		}
		else if (m_IsMoveing)
		{
			m_MovingPosition = targetScrollContent.anchoredPosition;
			// Scroll中の移動
			if (type == GridLayoutGroup.Axis.Vertical)
			{

				// Covers deltaTime*10 of the remaining distance each frame, about a sixth at 60
				// fps, so the motion slows as it nears the target.
				m_MovingPosition.y += (m_TargetPosition - m_MovingPosition.y)
					* Time.deltaTime * 10;
				targetScrollContent.anchoredPosition = m_MovingPosition;
				// Easing alone only approaches the target, so within one unit the value is set
				// exactly and StopMoveing writes it.
				if (Mathf.Abs(m_MovingPosition.y - m_TargetPosition) < 1)
				{
					m_MovingPosition.y = m_TargetPosition;
					StopMoveing();
				}

			}
			else
			{
				// 横方向の移動
				m_MovingPosition.x += (m_TargetPosition - m_MovingPosition.x)
					* Time.deltaTime * 10;
				targetScrollContent.anchoredPosition = m_MovingPosition;
				if (Mathf.Abs(m_MovingPosition.x - m_TargetPosition) < 1)
				{
					m_MovingPosition.x = m_TargetPosition;
					StopMoveing();
				}
			}
		}
	}
}

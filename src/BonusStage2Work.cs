/*
 * A minimal stage with no game logic or input handling; when time runs out it goes straight to the
 * result screen.
 */
using UnityEngine;

public class BonusStage2Work : BonusStage {

	protected override void StartGame()
	{
		base.StartGame();
	}

	protected override void StartGameTimeOver()
	{
		base.StartGameTimeOver();
		GotoResult();
	}

	protected override void UpdateGame() {
		if (m_IsGameTimeOver)
			return;
	}

	public override void OnButtonPointerUp (int buttonIndex)
	{
	}

	public override void OnButtonPointerDown (int buttonIndex)
	{
	}
}

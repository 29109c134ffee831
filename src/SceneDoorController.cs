/*
 * Ends the stage when the player touches this door after the stage has finished and while the door
 * is open or opening: input stops, the indicator hides and the win result starts.
 */
using UnityEngine;

public class SceneDoorController : ElevatorController
{
	protected override void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player") && other.isActiveAndEnabled)
		{
			if (SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Finish)
			{
				// 문이 열린 상태
				if (currentState == State.Open || currentState == State.Opened)
				{
					SceneSingleton<StageManager>.Instance.StopJoystick();
					elevatorIndicatorObject.SetActive(false);
					SceneSingleton<StageManager>.Instance.StartWinResult();
				}
			}
		}
	}
}

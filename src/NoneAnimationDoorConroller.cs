/*
 * A door with no animation: Open and Close finish at once through their finish callbacks, and the
 * elevator indicator is shown on open once the stage has finished.
 */
using UnityEngine;

// 기본적인 애니메이션이 없는 문. 그냥 열림
public class NoneAnimationDoorConroller : BaseDoorController
{
	protected override void Awake ()
	{
	}
	
	public override void BeforeOpen()
	{
	}
	
	public override void Open ()
	{
		if (SceneSingleton<StageManager>.Instance.gameState == StageManager.GameState.Finish)
			elevatorIndicatorObject.SetActive(true);

		OnFinishOpen();
	}
	
	public override void Close (OnCallbackEvent closeCallbackFunciton = null)
	{
		closeCallback	= closeCallbackFunciton;

		OnFinishClose();
	}
}

/*
 * Stages Helga's event scene and gives the camera back afterwards. OnSetCameraPosition switches
 * the camera to the fixed point with zero arguments and moves the player and the stage enemy to
 * their marks. It also makes the player look up. Closing the scene retargets the camera to the
 * player, passing 0.5 instead of 0.
 */
using UnityEngine;

public class HelgaEventScene : EventScene
{
	public Transform eventSceneCameraPosition;
	public Transform eventScenePlayerPosition;
	public Transform eventSceneHelgaPosition;
	
	public override void OnCloseEventScene()
	{
		base.OnCloseEventScene();
		SceneSingleton<CameraManager>.Instance.ChangeTarget(SceneSingleton<StageManager>.Instance.playerObject.transform, 0.5f, 0);
	}
	
	public void OnSetCameraPosition()
	{
		SceneSingleton<CameraManager>.Instance.ChangeTarget(eventSceneCameraPosition, 0, 0);
		SceneSingleton<StageManager>.Instance.playerObject.transform.position = eventScenePlayerPosition.position;
		SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>().LookUp();
		SceneSingleton<StageManager>.Instance.enemyObject.transform.position = eventSceneHelgaPosition.position;
	}
}

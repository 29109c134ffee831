/*
 * Stages a Rocco event scene through camera, player and enemy singletons. Setup snaps the camera
 * to a marker, places the player and parks the enemy at (-100, -100). The explosion step spawns
 * three trail explosions with a shake. Closing returns the camera to the player, and deactivation
 * restores the enemy to the Rocco marker.
 */
using UnityEngine;

public class RoccoEventScene : EventScene
{
    public Transform eventSceneCameraPosition;
    public Transform eventScenePlayerPosition;
    public Transform eventSceneRoccoPosition;

    public void OnSetCameraPosition()
    {
        // 카메라를 바꾸면서 위치도
        SceneSingleton<CameraManager>.Instance.ChangeTarget(eventSceneCameraPosition, 0f, 0f);
        // Player is placed at its marker and turned upward.
        SceneSingleton<StageManager>.Instance.playerObject.transform.position = eventScenePlayerPosition.position;
        SceneSingleton<StageManager>.Instance.playerObject.GetComponent<Player>().LookUp();
        // Moves the stage enemy away while the scene plays; Deactive puts it back.
        SceneSingleton<StageManager>.Instance.enemyObject.transform.position = new Vector3(-100f, -100f, 0f);
    }

    public void OnExplosionRocco()
    {
        var roccoPosition = eventSceneRoccoPosition.transform.position;
        // The three offsets are relative to the Rocco marker.
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(roccoPosition + new Vector3(0.4f, 1.3f), 2.5f, 0);
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(roccoPosition + new Vector3(0f, 0.63f), 3f, 0);
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(roccoPosition + new Vector3(-0.2f, 1.24f), 2f, 0);
        SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.5f, 0.017f, true);
    }

    public override void OnCloseEventScene()
    {
        base.OnCloseEventScene();
        // Base closing runs first, then the camera retargets to the player with 0.5f instead of
        // the 0f used at setup.
        SceneSingleton<CameraManager>.Instance.ChangeTarget(SceneSingleton<StageManager>.Instance.playerObject.transform, 0.5f, 0f);
    }

    public override void Deactive()
    {
        // Restores the enemy to the Rocco marker's place before hiding the scene object.
        SceneSingleton<StageManager>.Instance.enemyObject.transform.position = eventSceneRoccoPosition.position;
        gameObject.SetActive(false);
    }
}

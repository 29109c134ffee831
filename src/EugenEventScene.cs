/*
 * Runs a scripted boss sequence in which the scene's own Eugen object takes over the enemy's spot
 * while the real enemy object is parked far away, and the camera follows the scene object. The
 * public methods have no callers here and are entry points for outside triggers. The explosion
 * coroutine stacks trail explosions with camera shakes and ends in a shake that never times out.
 * Background explosions are taken from a position array one per call through a shared index.
 * Deactive reverses the swap and hands the camera back to the player.
 */
using System.Collections;
using UnityEngine;

public class EugenEventScene : EventScene
{
    public GameObject eventSceneEugen;
    public Transform[] bgExplosionPositionArray;
    /// <summary>
    /// Next unused entry of bgExplosionPositionArray, shared by OnStartBgExplosion and
    /// PlayNextBgExplosion; it is only ever incremented, so each position fires at most once.
    /// </summary>
    int bgExplosionIndex;
    public void ShowWhiteScreen()
    {
        SceneSingleton<StageManager>.Instance.whiteScreenBlink.SetActive(true);
    }
    public void SetEugenPosition()
    {
        eventSceneEugen.transform.position = SceneSingleton<StageManager>.Instance.enemyObject.transform.position;
        // Parks the real enemy at (-100, -100) so only the scene object is seen; Deactive later
        // copies the scene object's position back onto it.
        SceneSingleton<StageManager>.Instance.enemyObject.transform.position = new Vector3(-100, -100);
        SceneSingleton<CameraManager>.Instance.ChangeTarget(eventSceneEugen.transform, 0.5f, 0);
    }
    public void OnStartWhiteScreen()
    {
        SceneSingleton<StageManager>.Instance.whiteScreenBlink.SetActive(true);
    }
    public void OnStartExplosion()
    {
        StartCoroutine(StartExplosion());
    }
    public override void Deactive()
    {
        // The enemy must take the scene object's current position before that object is hidden, so
        // the boss reappears where the event left it.
        SceneSingleton<StageManager>.Instance.enemyObject.transform.position =
                eventSceneEugen.transform.position;
        eventSceneEugen.SetActive(false);
        SceneSingleton<StageManager>.Instance.enemyObject.GetComponent<Eugen>().SetEventSceneSolid();
        SceneSingleton<CameraManager>.Instance.ChangeTarget(SceneSingleton<StageManager>.Instance.playerObject.transform, 0.5f, 0);
        base.Deactive();
    }
    /// <summary>
    /// Timeline: two explosions and a strong shake at 0 s, a third explosion plus fragments at 0.2
    /// s, a fourth at 0.4 s, then from 0.7 s a weak shake.
    /// </summary>
    IEnumerator StartExplosion()
    {
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(eventSceneEugen.transform.position + new Vector3(0, 1), 2, 0);
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(eventSceneEugen.transform.position + new Vector3(-0.3f, 1f), 1.3f, 0);
        SceneSingleton<CameraManager>.Instance.Shake(0.2f, 0.6f, 0.017f, true);
        yield return new WaitForSeconds(0.2f);
        SceneSingleton<StageManager>.Instance.enemyObject.GetComponent<Eugen>().eventSceneFlagmentGroup.SetActive(true);
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(eventSceneEugen.transform.position + new Vector3(0.4f, 0.63f), 1.5f, 0);
        SceneSingleton<CameraManager>.Instance.Shake(0.15f, 0.3f, 0.017f, true);
        yield return new WaitForSeconds(0.2f);
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(eventSceneEugen.transform.position + new Vector3(-0.4f, 1.24f), 3, 0);
        SceneSingleton<CameraManager>.Instance.Shake(0.3f, 0.5f, 0.017f, true);
        yield return new WaitForSeconds(0.3f);
        // A duration of float.MaxValue keeps this faint shake going until another call replaces
        // it.
        SceneSingleton<CameraManager>.Instance.Shake(float.MaxValue, 0.08f, 0.017f, true);
    }
    public void OnStartBgExplosion()
    {
        // Once every position has been used, further calls do nothing; with 3 positions the fourth
        // call returns here.
        if (bgExplosionIndex >= bgExplosionPositionArray.Length)
        {
            return;
        }
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(bgExplosionPositionArray[bgExplosionIndex].position,
            bgExplosionPositionArray[bgExplosionIndex].localScale.x, 0);
        bgExplosionIndex++;
    }
    public void PlaceEugenAtEnemy()
    {
        eventSceneEugen.transform.position = SceneSingleton<StageManager>.Instance.enemyObject.transform.position;
        // Does the same swap as SetEugenPosition but parks the enemy at (-679, 904) instead.
        SceneSingleton<StageManager>.Instance.enemyObject.transform.position = new Vector3(-679, 904);
        SceneSingleton<CameraManager>.Instance.ChangeTarget(eventSceneEugen.transform, 0.5f, 0);
    }
    public void PlayExplosion()
    {
        StartCoroutine(StartExplosion());
    }
    public void PlayNextBgExplosion()
    {
        if (bgExplosionIndex >= bgExplosionPositionArray.Length)
        {
            return;
        }
        SceneSingleton<ExplosionManager>.Instance.StartTrailExplosion(bgExplosionPositionArray[bgExplosionIndex].position,
            bgExplosionPositionArray[bgExplosionIndex].localScale.x, 0);
        bgExplosionIndex++;
    }
}

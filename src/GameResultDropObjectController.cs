/*
 * On the result screen, spawns pooled falling objects at random intervals, positions, scales and
 * speeds, and turns on an up light and camera shaker. This happens only for the Pascal2 and Hans2
 * stages; on any other stage the object deactivates itself in Start and never updates.
 */
using UnityEngine;

public class GameResultDropObjectController : ObjectPoolController {
    public GameObject upLight;
    public GameResultCameraShaker cameraShaker;
    public GameObject dropObject;

    public float dropMinInterval = 0.3f;
    public float dropMaxInterval = 0.3f;
    public float dropMinSpeed = 3f;
    public float dropMaxSpeed = 3f;
    public float dropRangeX = 3f;
    public float minScale = 1f;
    public float maxScale = 2f;
    public float dropY = 3f;
    /// <summary>
    /// Seconds left until the next drop, counted down in Update.
    /// </summary>
    private float remainTime;
	
	void Start () {
        if (Global.Instance.stageId != "Pascal2" && Global.Instance.stageId != "Hans2") {
            this.gameObject.SetActive (false);
            return;
        }

        SetRemainTime();
        upLight.SetActive(true);
        cameraShaker.enabled = true;
    }

    /// <summary>
    /// Marks the two ends of the horizontal spawn span in the editor.
    /// </summary>
    void OnDrawGizmosSelected() {
        Gizmos.DrawSphere(new Vector3(dropRangeX, dropY), 0.1f);
        Gizmos.DrawSphere(new Vector3(-dropRangeX, dropY), 0.1f);
    }

	void Update () {
        remainTime -= Time.deltaTime;

        // At most one object spawns per frame, even if the interval is shorter than a frame.
        if (remainTime <= 0) {
            SetRemainTime();
            GameObject obj = GetObject(dropObject.name);
            obj.transform.position = new Vector3(Random.Range(-dropRangeX, dropRangeX), dropY);
            obj.transform.localScale = Vector3.one * Random.Range(minScale, maxScale);
            // The speed is negated before Init, so a roll of 3 is passed as -3.
            obj.GetComponent<GameResultDropObject>().Init(-Random.Range(dropMinSpeed, dropMaxSpeed));
        }
	}

    void SetRemainTime() {
        remainTime = Random.Range(dropMinInterval, dropMaxInterval);
    }
}

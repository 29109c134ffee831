/*
 * Shows a row of bomb icons. Init hides the slots past the maximum and resets the counter.
 * SetActiveBombs then gives the first N slots the active sprite and the rest the inactive one.
 */
using UnityEngine;
using UnityEngine.UI;

public class BombCounterPanel : MonoBehaviour {
    public BombInstallation[] bombImageArray;

    public void Init(int maxBombCount) {
        for (int i = 0; i < bombImageArray.Length; i++) {
            bombImageArray[i].gameObject.SetActive(i < maxBombCount);
        }

        Reset();
    }

    public void Show(bool value) {
    }

    public void SetActiveBombs(int bombCount) {
        for (int i = 0; i < bombImageArray.Length; i++) {
            bombImageArray[i].ChangeCondition(i < bombCount);
        }
    }

    void Awake() {
    }

    public void Reset() {
        // Passing the full array length marks every slot active, including slots that Init hid.
        SetActiveBombs(bombImageArray.Length);
    }
}

/*
 * Waits frame by frame until the Global instance exists and is initialized, then shows the normal
 * or evil sprite for the current difficulty at native size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DifficultyButton : MonoBehaviour
{
    public Image buttonIcon;
    public Sprite normalIcon;
    public Sprite evilIcon;
    private IEnumerator Start()
    {
        while (!Global.HasInstance || !Global.Instance.isInitialized)
            yield return new WaitForEndOfFrame();

        buttonIcon.sprite = Global.Instance.IsNormalDifficulty() ? normalIcon : evilIcon;
        buttonIcon.SetNativeSize();
    }
}

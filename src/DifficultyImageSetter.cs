/*
 * Shows the sprite matching the current difficulty on an Image, and uses the component's own Image
 * when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifficultyImageSetter : MonoBehaviour {
    public Image targetImage;
    public Sprite[] difficultySpriteArray;

    private void Awake() {
        if (targetImage == null)
            targetImage = GetComponent<Image>();
    }

    private void Start() {
        Init();
    }

    public void Init() {
        if (!Global.Instance.isInitialized)
            return;

        int difficulty = GameData.Instance.GetDifficultyIndex(Global.Instance.difficultyId);

        // Difficulty indices past the array's end fall back to the last sprite, so with three
        // sprites, index 5 uses index 2.
        if (difficultySpriteArray.Length - 1 < difficulty)
            difficulty = difficultySpriteArray.Length - 1;

        targetImage.sprite = difficultySpriteArray[difficulty];
    }
}

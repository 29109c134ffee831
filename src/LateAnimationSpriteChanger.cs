/*
 * Swaps the renderer's sprite after animation each frame for a variant whose name is the current
 * sprite name plus a suffix taken from the group object's name, "L2" or "L3". Lookups happen only
 * when the sprite name changes, and the chosen sprite is reapplied on other frames.
 */
using UnityEngine;

public class LateAnimationSpriteChanger : MonoBehaviour
{
    public GameObject rotoersGroupObject;
    public SpriteRenderer spriteRenderer;
    public string[] spriteNameArray;
    public Sprite[]  spriteArray;

    private Sprite matchSprite;

    private bool isAvilable;
    private string checkSpriteName = string.Empty;
    private string nameTokenOfRotoersGroup = string.Empty;

    private void Awake()
    {
        // IndexOf must be greater than zero, so a name that begins with the token does not match;
        // the "L1Group" branch leaves the token empty, which disables swapping just as the error
        // branch does.
        if (rotoersGroupObject.name.IndexOf("L1Group") > 0)
        {
            nameTokenOfRotoersGroup = string.Empty;
        }
        else if (rotoersGroupObject.name.IndexOf("L2Group") > 0)
        {
            nameTokenOfRotoersGroup = "L2";
        }
        else if (rotoersGroupObject.name.IndexOf("L3Group") > 0)
        {
            nameTokenOfRotoersGroup = "L3";
        }
        else
        {
            Debug.LogError("RotoersGroup Name Format Wrong");
        }

        isAvilable = !string.IsNullOrEmpty(nameTokenOfRotoersGroup);
    }

    private void LateUpdate()
    {
        if (isAvilable == false)
        {
            return;
        }

        // Name compare on every frame; a lookup runs only on a change.
        if (spriteRenderer.sprite.name.Equals(checkSpriteName) == false)
        {
            checkSpriteName = spriteRenderer.sprite.name;
            matchSprite = spriteRenderer.sprite;
            // Example: sprite "Run_03" in an L3 group searches for "Run_03L3"; spriteArray is read
            // at the same index as spriteNameArray.
            var find = checkSpriteName + nameTokenOfRotoersGroup;
            for (int i = 0; i < spriteNameArray.Length; i++)
            {
                if (spriteNameArray[i].Equals(find))
                {
                    matchSprite = spriteArray[i];
                    spriteRenderer.sprite = matchSprite;
                    break;
                }
            }
        }
        else
        {
            // If no name matched, matchSprite is the renderer's own sprite, so this reassigns it
            // unchanged.
            spriteRenderer.sprite = matchSprite;
        }
    }
}

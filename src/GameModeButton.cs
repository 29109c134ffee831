/*
 * Swaps the active indicator sprite on each enable, depending on whether Utils reports the day
 * game mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeButton : HorizontalButton {

    public Image activeImage;

    public Sprite activeOnSprite;

    public Sprite activeOffSprite;

    void OnEnable()
    {
        if (Utils.IsGameModeDay())
        {
            activeImage.sprite = activeOnSprite;
        }
        else
        {
            activeImage.sprite = activeOffSprite;
        }
    }
}

/*
 * Holds one ordered ice cream: it shows the sprite and keeps the index that IcecreamShop compares
 * against button presses.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class OrderIcecream : MonoBehaviour
{
    public int index { get; private set; }

    public SpriteRenderer spriterenderer;

    public void SetIcecream(Sprite image, int index)
    {
        spriterenderer.sprite = image;
        this.index = index;
    }
}

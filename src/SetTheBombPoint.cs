/*
 * Picks a random colour for one bomb point and shows the matching sprite. SetTheBomb then compares
 * selectedColor with the pressed button index.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SetTheBombPoint : MonoBehaviour
{
    public Sprite[] imageArray;
    public int selectedColor { get; private set; }

    private SpriteRenderer m_SpriteRenderer;

    void Awake()
    {
        m_SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
    }

    public void SetRandomColor()
    {
        // The index range is the sprite count, so each colour index maps directly to one sprite.
        selectedColor = Random.Range(0, imageArray.Length);
        m_SpriteRenderer.sprite = imageArray[selectedColor];
    }
}

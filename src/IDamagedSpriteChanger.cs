/// <summary>
/// A part of an enemy that swaps its sprite when the enemy turns damaged; EnemyObject finds every
/// one in its children.
/// </summary>
public interface IDamagedSpriteChanger
{
    void SetDamagedImage();

    void SetOriginalImage();
}

using UnityEngine;

/// <summary>
/// The weapon controller a Flame belongs to: it starts the ground flame where a flame lands.
/// </summary>
public interface IGroundFlameMaker
{
    GameObject StartGroundFlame(Vector3 position);
}

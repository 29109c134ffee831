/*
 * Places the elevator horizontally centred on the map bounds and bottomGap above the map's bottom
 * edge, then fits both side walls to the same bounds.
 */
using UnityEngine;



public class ElevatorController : BaseDoorController
{
    public float bottomGap = 0.62f;

    public ElevatorWallLeft elevatorWallLeft;
    public ElevatorWallRight elevatorWallRight;
    public Transform elevatorInTransform;



    public void Init(Bounds mapBounds)
    {
        base.Init();

        transform.position = new Vector3(mapBounds.center.x, mapBounds.min.y + bottomGap, 0f);
        elevatorWallLeft.Init(mapBounds);
        elevatorWallRight.Init(mapBounds);
    }
}

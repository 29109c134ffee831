/*
 * Holds the values StartItem reads when it launches an item: start height, speed, height speed,
 * and the angle range a direction is picked from.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ItemDropMotionInfo
{
    public float height;
    public float speed;
    public float heightSpeed;
    public float angle1;
    public float angle2;

    public ItemDropMotionInfo()
    {
    }

    public void SetMotion(float height, float speed = 4.0f, float heightSpeed = 1.0f, float minAngle = 0, float maxAngle = 360.0f)
    {
        this.height = height;
        this.speed = speed;
        this.heightSpeed = heightSpeed;
        this.angle1 = minAngle;
        this.angle2 = maxAngle;
    }

    /// <summary>
    /// [Optional] with no default value makes an omitted float arrive as 0, so SetMotionValues(h)
    /// sets speed, heightSpeed and both angles to 0, unlike SetMotion(h).
    /// </summary>
    public void SetMotionValues(float height, [Optional] float speed, [Optional] float heightSpeed, [Optional] float minAngle, [Optional] float maxAngle)
    {
        this.height = height;
        this.speed = speed;
        this.heightSpeed = heightSpeed;
        this.angle1 = minAngle;
        this.angle2 = maxAngle;
    }
}

/*
 * Plain holder for one touch's id, force and radius values.
 */
using UnityEngine;

public class TouchForceData
{
	public int id;
	public float Force;
	public float MaxForce;
	public float Radius;
	public float RadiusTolerance;

	public override string ToString()
	{
		// F0 rounds Force to a whole number, so a force of 0.6 prints as 1.
		return string.Format("id: {0}, force: {1:F0}, maxForce: {2:F2}, radius: {3:F8}, radiusTolerance: {4:F7}", id, Force, MaxForce, Radius, RadiusTolerance);
	}
}

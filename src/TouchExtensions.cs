/*
 * Extension methods on UnityEngine.Touch that fetch extra data by the touch's fingerId through
 * NativeTouchPlugin.GetTouchExtraData. Each call does its own lookup, so reading several values
 * costs several lookups.
 */
using UnityEngine;

public static class TouchExtensions
{
	public static float GetMaxForce(this Touch touch)
	{
		return NativeTouchPlugin.GetTouchExtraData(touch.fingerId).MaxForce;
	}

	public static NativeTouchExtraData GetExtraData(this Touch touch)
	{
		return NativeTouchPlugin.GetTouchExtraData(touch.fingerId);
	}

	public static float GetRadius(this Touch touch)
	{
		return NativeTouchPlugin.GetTouchExtraData(touch.fingerId).Radius;
	}

	public static float GetRadiusTolerance(this Touch touch)
	{
		return NativeTouchPlugin.GetTouchExtraData(touch.fingerId).RadiusTolerance;
	}

	public static float GetForce(this Touch touch)
	{
		return NativeTouchPlugin.GetTouchExtraData(touch.fingerId).Force;
	}
}

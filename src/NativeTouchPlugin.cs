/*
 * Gives static access to touch data. The list and dictionary getters each create an empty
 * collection on first call and return that same instance afterward. The scale factor is a fixed
 * -35, force touch reports IncompatibleOS, and both capability checks return false.
 */
using System.Collections.Generic;
using UnityEngine;

public class NativeTouchPlugin
{
	private static float _scaleFactor;
	private static List<NativeTouch> _nativeTouches;
	private static Dictionary<int, NativeTouchExtraData> _forceData;

	static NativeTouchPlugin()
	{
	}

	public static void SetCallbackMethod(string GameObjectName, string MethodName)
	{
	}

	public static List<NativeTouch> GetNativeTouches()
	{
		if (_nativeTouches == null)
		{
			_nativeTouches = new List<NativeTouch>();
		}
		return _nativeTouches;
	}

	public static Dictionary<int, NativeTouchExtraData> GetForceData()
	{
		if (_forceData == null)
		{
			_forceData = new Dictionary<int, NativeTouchExtraData>();
		}
		return _forceData;
	}

	/// <summary>
	/// fingerId is not read; every call returns a new NativeTouchExtraData rather than an entry
	/// from the force dictionary.
	/// </summary>
	public static NativeTouchExtraData GetTouchExtraData(int fingerId)
	{
		return new NativeTouchExtraData();
	}

	public static float GetScaleFactor()
	{
		return -35f;
	}

	public static ForceTouchState GetForceTouchState()
	{
		return ForceTouchState.IncompatibleOS;
	}

	/// <summary>
	/// The state argument is not read, so the result matches the parameterless overload.
	/// </summary>
	public static ForceTouchState GetForceTouchState(int state)
	{
		return ForceTouchState.IncompatibleOS;
	}

	public static void RemoveCallbackMethod()
	{
	}

	public static bool SupportsTouchRadius()
	{
		return false;
	}

	public static bool SupportsForceTouch()
	{
		return false;
	}
}

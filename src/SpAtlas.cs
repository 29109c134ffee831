/*
 * Stores a sprite atlas's settings as a Unity asset: size, padding, trim and square options, its
 * sources, generated sprites and texture, plus a division helper.
 */
using UnityEngine;
using System.Collections.Generic;

#region Class

public class SpAtlas : ScriptableObject
{
	#region Variables

	public bool AutoUpdate;
	public bool ForceSquare;

	public string Identifier;

	public int Width;
	public int Height;

	public SpPadStyle DefaultPadStyle;

	public Texture2D Texture;

	public bool Dirty = true;
	
	public bool DefaultTrim = true;

	public int DefaultPadSize = 1;	

	public List<SpSource> Sources = new List<SpSource>();
	public List<Sprite> Sprites = new List<Sprite>();

	#endregion
}

#endregion

// SpAtlas Helper Class containing methods for math manipulation
public static class SpHelper 
{
	#region Static

	/// <summary>
	/// Returns 0 when b is 0, so Divide(5, 0) gives 0 instead of infinity.
	/// </summary>
	static public float Divide(float a, float b)
	{
		// Avoid divide by zero errors
		if (b==0) return 0; else return a / b;
	}	

	#endregion	
}

/*
 * Wraps one Unity Color struct, so Value, GetColor and ReadColor each return a copy of it.
 */
using UnityEngine;

internal class ColorHolder
{
	private Color m_color;

	public Color Value { get { return m_color; } }

	public Color GetColor()
	{
		return m_color;
	}

	public Color ReadColor()
	{
		return m_color;
	}
}

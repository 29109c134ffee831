/*
 * Static ShowPreloader and HidePreloader entry points, both with empty bodies.
 */
using UnityEngine;

public class Preloader
{
	public static void ShowPreloader()
	{

	}

	public static void HidePreloader()
	{
	}
}

/*
 * Loads a scene by build index at once through Application.LoadLevel.
 */
using UnityEngine;

public class SceneFadeInOut
{
	public static void LoadLevel(int level)
	{
		Application.LoadLevel(level);
	}
}

using UnityEngine;

public class CommonUtil
{
	/// <summary>
	/// The copy keeps the prefab's local position, so a caller can place the prefab first.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return NGUITools.AddChild(parent, prefab);
	}

	public static void DestroyChildren(Transform parent)
	{
		foreach (Transform child in parent)
		{
			NGUITools.Destroy(child.gameObject);
		}
	}
}

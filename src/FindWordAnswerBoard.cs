using UnityEngine;

/// <summary>
/// Holds the letter tiles under rootABObject; touches are turned into tile cells in its space.
/// </summary>
public class FindWordAnswerBoard : MonoBehaviour
{
	public GameObject rootABObject;
	public Transform rootABTransform;

	public void Clear()
	{
		CommonUtil.DestroyChildren(rootABTransform);
	}
}

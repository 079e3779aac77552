/*
 * Animates a UIPanel's clip size and clip offset with iTween over a fixed 0.6 seconds. iTween
 * calls OnUpdateSize or OnUpdateOffset by name with each interpolated value.
 */
using UnityEngine;

public class PanelController : MonoBehaviour 
{
	UIPanel panel = null;
	static float animTime = 0.6f;
	void Awake()
	{
		panel = GetComponent<UIPanel>();
	}
	
	// Use this for initialization
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void SetDepth(int depth)
	{
		panel.depth = depth;
	}
	
	public void UpdateSize(Vector2 size)
	{
		Vector2 fromSize = new Vector2(panel.baseClipRegion.z, panel.baseClipRegion.w);
		iTween.ValueTo(gameObject,iTween.Hash("from", fromSize , "to", size, "time", animTime, "onupdate", "OnUpdateSize"));
	}
	
	public void UpdateOffset(Vector2 offset)
	{
		iTween.ValueTo(gameObject,iTween.Hash("from", panel.clipOffset , "to", offset, "time", animTime, "onupdate", "OnUpdateOffset"));
	}
	
	void OnUpdateSize(Vector2 size)
	{
		// The clip region is rebuilt with its centre at 0,0, so only the width and height follow
		// the tween.
		panel.baseClipRegion = new Vector4(0, 0, size.x, size.y);
	}
	
	void OnUpdateOffset(Vector2 offset)
	{
		panel.clipOffset = offset;
	}
}

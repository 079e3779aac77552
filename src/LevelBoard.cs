/*
 * Holds one level section's references and the all-stage indices that StageController records for
 * the stage icons placed on its points.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UIWidget))]
public class LevelBoard : MonoBehaviour 
{
	public GameObject levelRoot = null;
	public UIWidget levelWidget = null;
	public GameObject[] stagePointArray = null;
	public GameObject stageIconPrefab = null;

	private List<int> _stageIndexList = new List<int>();
	public List<int> stageIndexList { get { return _stageIndexList; } }
}

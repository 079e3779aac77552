/*
 * Splits a 1024 by 576 area into equal side-by-side clip panels, one per target. Number keys 1 to
 * 4 bring one panel to the front at full size, and 0 restores the split.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaskManager : MonoBehaviour {

    public GameObject[] Targets;

    List<PanelController> clipList;
    float sw = 1024;
    float sh = 576;

	// Use this for initialization
	void Start () {
        clipList = new List<PanelController>();

        foreach (GameObject go in Targets)
        {
            PanelController pc = go.AddComponent<PanelController>();
            clipList.Add(pc);
        }

        Init();
    }
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ShowFullImage(0);
        } else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ShowFullImage(1);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            ShowFullImage(2);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            ShowFullImage(3);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            Init();
        }
    }

    void Init()
    {
        for (int i = 0; i < clipList.Count; i++)
        {
            Vector2 size = new Vector2(sw / clipList.Count, sh);
            // Centers each slice: with four targets the width is 256, so i = 0 gives -512 + 0.5 ×
            // 256 = -384, then -128, 128 and 384.
            Vector2 offset = new Vector2(-sw * .5f + (i + .5f) * (sw / clipList.Count), 0);
            clipList[i].UpdateOffset(offset);
            clipList[i].UpdateSize(size);
        }
    }

    void ShowFullImage(int id)
    {
        for(int i = 0; i < clipList.Count; i ++)
        {
            // The chosen panel gets a depth equal to the count, above every other; for four panels
            // and id 2 the depths become 0, 1, 4, 3.
            if(i == id)
                clipList[i].SetDepth(clipList.Count);
            else
                clipList[i].SetDepth(i);
        }

        clipList[id].UpdateOffset(new Vector2(0, 0));
        clipList[id].UpdateSize(new Vector2(sw, sh));
    }
}

/*
 * Initializes the level nodes on one page and hides the page when it lies past the last configured
 * group.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelGroup : MonoBehaviour {

    public int groupIndex;
	// Use this for initialization
	void Start () {
        LevelNode[] nodes = gameObject.GetComponentsInChildren<LevelNode>(true);
        // For example, groupIndex 2 with a page size of 10 gives group 20, so the nodes are
        // numbered 21, 22 and so on.
        int group = groupIndex * GlobalConfig.MAX_LEVEL_COUNT_PET_PAGE;
        List<LevelInfo> infos = LevelManager.instance.GetGroupLevels(group);

        for (int i = 0; i < nodes.Length; i++)
        {
            LevelNode node = nodes[i];

            if (i < infos.Count)
            {
                node.Init(group + i + 1, infos[i]);
            }
        }

        //关闭不必要节点
        List<LevelInfo> configs = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");

        // Integer division: a last group of 30 with page size 10 hides pages 3 and up.
        if (groupIndex >= configs[configs.Count - 1].group / GlobalConfig.MAX_LEVEL_COUNT_PET_PAGE)
        {
            transform.gameObject.SetActive(false);
        }
       
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * Lists battle-effect data rows from a tab-separated text file as text items and returns to the
 * editor that opened the panel. LoadBattleConditionData fills a dictionary keyed by each row's
 * first column. ShowBattleConditionData then clones the item prefab once per entry into content.
 * OnClickBack reads frontPanel to choose which editor to reactivate.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 查看战斗情况的界面
/// </summary>
public class BattleConditionManager : MonoBehaviour
{
    /// <summary>
    /// 战斗情况条目预制件（带Text组件）
    /// </summary>
    public GameObject itemPrefab;
    /// <summary>
    /// 放置条目的容器
    /// </summary>
    public GameObject content;
    /// <summary>
    /// 内功编辑器界面
    /// </summary>
    public GameObject neiGongEditor;
    /// <summary>
    /// 招式编辑器界面
    /// </summary>
    public GameObject skillEditor;

    /// <summary>
    /// 打开本界面的界面（1 内功编辑器，2 招式编辑器）
    /// </summary>
    public int frontPanel;
    /// <summary>
    /// 为了只加载一次数据而设置的bool
    /// </summary>
    public bool firstActive = true;

    /// <summary>
    /// 文件数据读取到的第一行
    /// </summary>
    private string firstLine;
    /// <summary>
    /// 战斗效果ID对应的数据行
    /// </summary>
    private Dictionary<int, string> battleConditionDic = new Dictionary<int, string>();

    /// <summary>
    /// 加载战斗情况数据
    /// </summary>
    public void LoadBattleConditionData()
    {
        try
        {
            // Encoding.Unicode reads the file as UTF-16 little-endian.
            StreamReader reader = new StreamReader(new FileStream("TextFiles/BattleConditionData.txt", FileMode.Open, FileAccess.Read), System.Text.Encoding.Unicode);
            // The first line is kept apart as a header and never enters the dictionary.
            this.firstLine = reader.ReadLine();
            string line = reader.ReadLine();
            while (line != null)
            {
                // A non-numeric first column or a repeated ID throws and ends the load, keeping
                // the rows added before it; loading twice fails at the first row for the same
                // reason.
                this.battleConditionDic.Add(Convert.ToInt32(line.Split('\t')[0]), line);
                line = reader.ReadLine();
            }
            reader.Close();
        }
        catch (Exception e)
        {
            Debug.Log("读取文件出现异常，异常描述为：" + e.ToString());
        }
    }

    /// <summary>
    /// 每个战斗效果显示一个条目
    /// </summary>
    public void ShowBattleConditionData()
    {
        int y = 0;
        foreach (KeyValuePair<int, string> pair in this.battleConditionDic)
        {
            GameObject item = Instantiate(this.itemPrefab);
            // Entry n is placed at height 645 - 30n, so the third entry (y = 2) sits at 585, in
            // dictionary enumeration order.
            item.GetComponent<RectTransform>().position = new Vector3(400, 645 - y * 30, 0);
            item.transform.SetParent(this.content.transform);
            item.GetComponent<Text>().text = pair.Value;
            y++;
        }
    }

    /// <summary>
    /// 返回按钮被按下
    /// </summary>
    public void OnClickBack()
    {
        // The panel always hides itself; a frontPanel value other than 1 or 2 leaves neither
        // editor shown.
        this.gameObject.SetActive(false);
        if (this.frontPanel == 1)
            this.neiGongEditor.SetActive(true);
        else if (this.frontPanel == 2)
            this.skillEditor.SetActive(true);
    }
}

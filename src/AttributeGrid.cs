/*
 * Maps attribute IDs to the toggle objects beneath this grid; Init rebuilds the map from each
 * child's ToggleWithInput.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 属性容器，其子物体是带输入框的属性Toggle
/// </summary>
public class AttributeGrid : MonoBehaviour
{
    /// <summary>
    /// 属性ID对应的Toggle物体
    /// </summary>
    public Dictionary<int, GameObject> toggleDic = new Dictionary<int, GameObject>();

    /// <summary>
    /// 按子物体上ToggleWithInput的属性ID重新建立字典
    /// </summary>
    public void Init()
    {
        this.toggleDic.Clear();
        foreach (Transform child in this.transform)
        {
            // Dictionary.Add throws if two children carry the same effectID; EditorScene.Grid
            // gives each of 0 to 60 once.
            this.toggleDic.Add(child.GetComponent<ToggleWithInput>().effectID, child.gameObject);
        }
    }
}

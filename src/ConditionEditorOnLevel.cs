/*
 * Edits the battle-effect IDs attached to one NeiGong level through three input fields. Init
 * snapshots the IDs already typed, so that OnClickOK can hand NeiGongEditorManager both the old
 * and the new list for level index + 1. The delete buttons instead remove effects at once through
 * static NeiGongEditorManager calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 设置某一等级战斗效果的界面
/// </summary>
public class ConditionEditorOnLevel : MonoBehaviour
{
    /// <summary>
    /// 等级按钮的序号（等级减一）
    /// </summary>
    public int index;
    /// <summary>
    /// 填写战斗效果ID的三个输入框
    /// </summary>
    public List<InputField> inputList = new List<InputField>();
    /// <summary>
    /// 打开界面时输入框中的战斗效果ID
    /// </summary>
    private List<int> originList = new List<int>();

    /// <summary>
    /// 记下输入框中原有的战斗效果ID
    /// </summary>
    public void Init()
    {
        // This must run before OnClickOK; otherwise the old list passed there is empty.
        this.originList = this.GetInputIDs();
    }

    /// <summary>
    /// 获得非空输入框中的战斗效果ID
    /// </summary>
    /// <returns></returns>
    private List<int> GetInputIDs()
    {
        List<int> result = new List<int>();
        foreach (InputField input in this.inputList)
        {
            // Empty fields are skipped, so the fields 12, blank and 7 give [12, 7]; non-numeric
            // text throws from Convert.ToInt32.
            if (input.text != string.Empty)
                result.Add(Convert.ToInt32(input.text));
        }
        return result;
    }

    #region 按钮的方法

    /// <summary>
    /// 确定按钮被按下
    /// </summary>
    public void OnClickOK()
    {
        // Levels are 1-based here: index 3 is level 4.
        NeiGongEditorManager.SetConditionOnTheLevel(this.index + 1, this.originList, this.GetInputIDs());
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 删除该等级所有效果的按钮被按下
    /// </summary>
    public void OnClickDelete()
    {
        NeiGongEditorManager.DeleteConditionOnTheLevel(this.index + 1);
        foreach (InputField input in this.inputList)
        {
            input.text = string.Empty;
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 某个输入框旁的删除按钮被按下
    /// </summary>
    /// <param name="inputIndex"></param>
    public void OnClickDeleteOne(int inputIndex)
    {
        // An empty field makes no deletion call.
        if (this.inputList[inputIndex].text == string.Empty)
            return;
        NeiGongEditorManager.DeleteConditionOnTheLevel(this.index + 1, Convert.ToInt32(this.inputList[inputIndex].text));
        this.inputList[inputIndex].text = string.Empty;
    }

    /// <summary>
    /// 取消按钮被按下
    /// </summary>
    public void OnClickCancel()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}

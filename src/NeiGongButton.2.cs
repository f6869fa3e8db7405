using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 内功按钮脚本
/// </summary>
public class NeiGongButton : MonoBehaviour
{
    /// <summary>
    /// 绑定的内功ID
    /// </summary>
    private int neiGongID;
    /// <summary>
    /// 按钮的Text组件
    /// </summary>
    public Text text;

    /// <summary>
    /// 获得或设置绑定的内功ID
    /// </summary>
    public int NeiGongID
    {
        get { return neiGongID; }
        set { neiGongID = value; }
    }

    /// <summary>
    /// 按钮被按下
    /// </summary>
    public void OnClick()
    {
        NeiGongEditorManager.ChooseNeiGong(neiGongID, this.gameObject);
    }
}

// Unity 引擎的替身（不是 Unity 本身）：UnityEngine.UI 中脚本用到的控件。
namespace UnityEngine.UI
{
    /// <summary>
    /// 文字
    /// </summary>
    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public Color color;
    }

    /// <summary>
    /// 输入框，文字初始为空字符串
    /// </summary>
    public class InputField : MonoBehaviour
    {
        public string text = string.Empty;
        public bool interactable = true;
    }

    /// <summary>
    /// 下拉框
    /// </summary>
    public class Dropdown : MonoBehaviour
    {
        public int value;
    }

    /// <summary>
    /// 勾选框
    /// </summary>
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    /// <summary>
    /// 滚动框
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
    }

    /// <summary>
    /// 图片
    /// </summary>
    public class Image : MonoBehaviour
    {
    }
}

// Unity 引擎的替身（不是 Unity 本身）：Component 与 MonoBehaviour。
namespace UnityEngine
{
    /// <summary>
    /// 挂在物体上的组件
    /// </summary>
    public class Component : Object
    {
        /// <summary>
        /// 组件所在的物体
        /// </summary>
        public GameObject gameObject { get; internal set; }

        /// <summary>
        /// 所在物体的Transform
        /// </summary>
        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        /// <summary>
        /// 获得所在物体上第一个可赋值给T的组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetComponent<T>() where T : Component
        {
            return this.gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// 脚本组件的基类
    /// </summary>
    public class MonoBehaviour : Component
    {
    }
}

// Unity 引擎的替身（不是 Unity 本身）：Transform 与 RectTransform 的位置和父子关系。
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// 物体的位置与父子关系
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// 世界坐标
        /// </summary>
        public Vector3 position;
        /// <summary>
        /// 父物体
        /// </summary>
        private Transform parent;
        /// <summary>
        /// 按顺序排列的子物体
        /// </summary>
        private List<Transform> children = new List<Transform>();

        /// <summary>
        /// 设置父物体，保持世界坐标不变
        /// </summary>
        /// <param name="parent"></param>
        public void SetParent(Transform parent)
        {
            if (this.parent != null)
                this.parent.children.Remove(this);
            this.parent = parent;
            if (parent != null)
                parent.children.Add(this);
        }

        /// <summary>
        /// 平移
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            this.position = new Vector3(this.position.x + x, this.position.y + y, this.position.z + z);
        }

        /// <summary>
        /// 按顺序遍历子物体
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return this.children.GetEnumerator();
        }
    }

    /// <summary>
    /// UI物体的Transform
    /// </summary>
    public class RectTransform : Transform
    {
    }
}

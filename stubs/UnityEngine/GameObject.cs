// Unity 引擎的替身（不是 Unity 本身）：GameObject 的名称、激活状态与组件。
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// 场景中的物体，第一个组件总是它的RectTransform
    /// </summary>
    public class GameObject : Object
    {
        /// <summary>
        /// 物体名称
        /// </summary>
        public string name;
        /// <summary>
        /// 物体自身是否激活
        /// </summary>
        private bool active = true;
        /// <summary>
        /// 物体上的所有组件
        /// </summary>
        private List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // Here every object starts with a RectTransform as component 0, which transform reads
            // back; Unity's GameObject constructor adds a plain Transform.
            this.AddComponent<RectTransform>();
        }

        /// <summary>
        /// 物体自身是否激活
        /// </summary>
        public bool activeSelf
        {
            get { return this.active; }
        }

        /// <summary>
        /// 物体的Transform
        /// </summary>
        public Transform transform
        {
            get { return (Transform)this.components[0]; }
        }

        /// <summary>
        /// 设置激活状态
        /// </summary>
        /// <param name="value"></param>
        public void SetActive(bool value)
        {
            // Only the flag changes here, while Unity's SetActive also calls OnEnable or OnDisable
            // on the object's scripts.
            this.active = value;
        }

        /// <summary>
        /// 获得第一个可赋值给T的组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetComponent<T>() where T : Component
        {
            return (T)this.components.Find(component => component is T);
        }

        /// <summary>
        /// 获得所有可赋值给T的组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T[] GetComponents<T>() where T : Component
        {
            return this.components.FindAll(component => component is T).ConvertAll(component => (T)component).ToArray();
        }

        /// <summary>
        /// 添加一个组件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        /// <summary>
        /// 复制本物体及其组件与子物体，并记录每个原对象对应的副本
        /// </summary>
        /// <param name="clones"></param>
        /// <returns></returns>
        internal GameObject CloneTree(Dictionary<Object, Object> clones)
        {
            GameObject clone = new GameObject(this.name);
            clone.active = this.active;
            clone.transform.position = this.transform.position;
            clones.Add(this, clone);
            clones.Add(this.transform, clone.transform);
            for (int i = 1; i < this.components.Count; i++)
            {
                Component copy = (Component)this.components[i].Copy();
                clone.components.Add(copy);
                clones.Add(this.components[i], copy);
            }
            foreach (Transform child in this.transform)
            {
                child.gameObject.CloneTree(clones).transform.SetParent(clone.transform);
            }
            return clone;
        }
    }
}

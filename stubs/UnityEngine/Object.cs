// Unity 引擎的替身（不是 Unity 本身）：UnityEngine.Object 中脚本调用的 Instantiate 与 Destroy。
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// 所有场景物体与组件的基类
    /// </summary>
    public class Object
    {
        /// <summary>
        /// 复制一个物体及其组件与子物体；副本组件中指向原物体内部的引用改为指向对应的副本
        /// </summary>
        /// <param name="original"></param>
        /// <returns></returns>
        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> clones = new Dictionary<Object, Object>();
            GameObject clone = original.CloneTree(clones);
            foreach (Object copy in clones.Values)
            {
                for (Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Object target = field.GetValue(copy) as Object;
                        if (target != null && clones.ContainsKey(target))
                            field.SetValue(copy, clones[target]);
                    }
                }
            }
            return clone;
        }

        /// <summary>
        /// 销毁物体：将其从父物体中移除
        /// </summary>
        /// <param name="obj"></param>
        public static void Destroy(GameObject obj)
        {
            // Unlike Unity, which destroys the object and its components after the current frame,
            // this stub only detaches it from its parent, so the object itself lives on.
            obj.transform.SetParent(null);
        }

        /// <summary>
        /// 浅拷贝本对象
        /// </summary>
        /// <returns></returns>
        internal Object Copy()
        {
            return (Object)this.MemberwiseClone();
        }
    }
}

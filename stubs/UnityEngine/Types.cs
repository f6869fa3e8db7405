// Unity 引擎的替身（不是 Unity 本身）：Vector3、Color、Debug 与 SerializeField。
using System;

namespace UnityEngine
{
    /// <summary>
    /// 三维向量
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y)
            : this(x, y, 0)
        {
        }

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override string ToString()
        {
            return "(" + this.x.ToString("F1") + ", " + this.y.ToString("F1") + ", " + this.z.ToString("F1") + ")";
        }
    }

    /// <summary>
    /// 颜色
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;

        /// <summary>
        /// Unlike Unity's Color, this stub has no alpha channel, so colours are built and compared
        /// from r, g and b alone.
        /// </summary>
        public Color(float r, float g, float b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }
    }

    /// <summary>
    /// 日志输出到标准输出
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// 标记需要序列化的私有字段
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}

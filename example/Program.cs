/*
 * Builds the editor scene once, then hands each standard-input line to it as a command until input
 * ends.
 */
using System;

/// <summary>
/// 代替Unity运行编辑器：加载场景，再把标准输入中的每一行命令交给场景
/// </summary>
public static class Program
{
    public static void Main()
    {
        EditorScene scene = new EditorScene();
        string line = Console.ReadLine();
        while (line != null)
        {
            scene.Execute(line);
            line = Console.ReadLine();
        }
    }
}

/*
 * Each instance copies the TextFiles folder next to the test binaries into a new temporary folder,
 * makes that the current directory and builds an EditorScene there, so the relative path
 * TextFiles/… reaches the copy. Dispose, which xUnit calls after each test, restores the directory
 * and deletes the copy.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// 在临时文件夹中用TextFiles的副本搭建示例程序的场景
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly string previous = Environment.CurrentDirectory;
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    protected readonly EditorScene scene;

    protected SceneTest()
    {
        Directory.CreateDirectory(Path.Combine(this.folder, "TextFiles"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "TextFiles")))
        {
            File.Copy(file, Path.Combine(this.folder, "TextFiles", Path.GetFileName(file)));
        }
        Environment.CurrentDirectory = this.folder;
        this.scene = new EditorScene();
    }

    protected void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            this.scene.Execute(line);
        }
    }

    protected T Get<T>(string path) where T : Component
    {
        return this.scene.Find(path).GetComponent<T>();
    }

    protected bool Active(string path)
    {
        return this.scene.Find(path).activeSelf;
    }

    protected bool Grey(string path)
    {
        // Exact float comparison against 0.745.
        return this.Get<UnityEngine.UI.Text>(path).color.r == 0.745f;
    }

    protected static string[] Rows(string file)
    {
        return File.ReadAllLines("TextFiles/" + file, Encoding.Unicode);
    }

    public void Dispose()
    {
        Environment.CurrentDirectory = this.previous;
        Directory.Delete(this.folder, true);
    }
}

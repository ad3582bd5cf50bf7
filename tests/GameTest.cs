using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts on a fresh engine with its own save folders and ends with no script exception logged.
public abstract class GameTest : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "tze-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Application.dataPath = Path.Combine(folder, "data");
        Application.persistentDataPath = Path.Combine(folder, "persistent");
        Engine.Reset();
    }

    public void Dispose()
    {
        Assert.Empty(Engine.Exceptions);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}

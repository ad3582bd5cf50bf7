using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts on a fresh engine with its own save folders and ends with no script exception logged.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// Every test gets a unique folder under the temp directory, so save files never carry over
    /// between tests.
    /// </summary>
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "tze-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        // Both paths are set before Engine.Reset, so anything the reset loads or saves uses this
        // test's folder.
        Application.dataPath = Path.Combine(folder, "data");
        Application.persistentDataPath = Path.Combine(folder, "persistent");
        Engine.Reset();
    }

    // A click of a mouse button held for one frame, as the EventSystem sees it.
    protected static void Click(int button = 0)
    {
        // The button is down for exactly one Step and up again before the next one.
        Input.SetMouseButton(button, true);
        Engine.Step();
        Input.SetMouseButton(button, false);
    }

    // A key pressed for one frame.
    protected static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
    }

    protected static Vector3 ScreenPointOf(Vector3 world) => Level.ScreenPointOf(world);

    public void Dispose()
    {
        // Any script exception logged during the test fails it here, even if every assertion
        // passed.
        Assert.Empty(Engine.Exceptions);
        if (Directory.Exists(folder)) Directory.Delete(folder, true);
    }
}

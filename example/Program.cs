using System;
using UnityEngine;

// Plays one level of Terraria Zombie Escape on the engine stand-in, doing Unity's part.
public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        var level = Level.Build();
        Engine.Run(1);
        Console.WriteLine($"Level {UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex} built: {level.grids.transform.childCount} grid cells.");
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

// Plays one level on the engine stand-in. It does Unity's part and no more: it builds what the level scene
// holds (Level.cs), plays the clicks and animation events that a player and Unity's Animator would, steps
// the frames, and prints what the game does.
public static class Program
{
    public static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "TerrariaZombieEscape-example-" + Environment.ProcessId);
        Engine.Reset();
        var level = Level.Build(2, "Level2");
        GameObject shroom = BigShroom();
        CardReady choice = level.CardReady(shroom);
        level.spawner.Monster = new[] { Level.Zombie(10, 2), Spider() };
        level.spawner.MonsterValue = new[] { 1, 2 };
        level.spawner.AppearWave = new[] { 1, 2 };
        level.spawner.WaveValueTotal = new[] { 2, 4, 6 };
        Setting.Instance.LevelNow = 2;
        Engine.Step();

        // The camera's opening animation: the card choice, then the start.
        level.cameraMove.StartSelectCard();
        choice.PointerDown();
        StartButton.instance.ButtonDown();
        level.cameraMove.ReadySetPlant();
        level.cameraMove.GameStart();
        Card card = level.cards.CardGroup.GetChild(0).GetComponent<Card>();
        Console.WriteLine($"Level {UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex} (reached on this save) starts with the {shroom.name} card ({card.SunConsume} sun), {SunManager.Instance.SunCount} sun.");

        var lanes = new Queue<float>(new float[] { 12, 10, 14, 8, 16 });
        var health = new Dictionary<Enemy, int>();
        var shotTimers = new Dictionary<BigSgroom, float>();
        int wave = 0;
        while (!level.manager.Win && !LoseUI.instance.IsLose && Time.time < 300)
        {
            // The player: a shroom in each lane, as soon as the card is ready.
            if (lanes.Count > 0 && card.CanSelect)
            {
                var cell = new Vector3(14, 4.5f, lanes.Peek());
                card.OnbuttonDown();
                Input.SetMousePosition(Level.ScreenPointOf(cell));
                Input.SetMouseButton(0, true);
                Engine.Step();
                Input.SetMouseButton(0, false);
                Console.WriteLine($"{Time.time,6:F1}s  planted a {shroom.name} in lane {lanes.Dequeue()}; {SunManager.Instance.SunCount} sun left");
            }

            // The Animator: a shroom that sees a monster plays its shooting clip, whose event is Shoot.
            foreach (var go in GameObject.FindGameObjectsWithTag("Plants"))
            {
                var s = go.GetComponent<BigSgroom>();
                shotTimers.TryGetValue(s, out float last);
                if (s.GetComponent<Animator>().GetBool("Shoot") && Time.time - last > 1.5f)
                {
                    shotTimers[s] = Time.time;
                    go.SendMessage("Shoot");
                }
            }

            Engine.Step();

            if (level.manager.WaveCount != wave)
            {
                wave = level.manager.WaveCount;
                if (wave <= level.manager.BigWaveLast)
                    Console.WriteLine($"{Time.time,6:F1}s  wave {wave}{(wave == level.manager.BigWaveLast ? " (the last)" : "")}: {level.manager.MonsterSummonCount} monsters so far");
            }
            foreach (var go in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                var enemy = go.GetComponent<Enemy>();
                if (health.TryGetValue(enemy, out int before) && enemy.Health < before)
                    Console.WriteLine($"{Time.time,6:F1}s  {Name(enemy)} in lane {go.transform.position.z} hit at x {go.transform.position.x:F1}: {before} -> {enemy.Health}{(enemy.Health <= 0 ? ", killed" : "")}");
                health[enemy] = enemy.Health;
            }
        }

        Console.WriteLine(level.manager.Win
            ? $"{Time.time,6:F1}s  won: {level.manager.MonsterKillCount} of {level.manager.MonsterSummonCount} monsters killed; LevelNow is now {Setting.Instance.LevelNow}"
            : $"{Time.time,6:F1}s  lost: a monster reached the house; LevelNow stays {Setting.Instance.LevelNow}");
        Directory.Delete(Application.persistentDataPath, true);
    }

    static string Name(Enemy enemy) => enemy.name.Replace("(Clone)", "");

    // A big shroom: it shoots spores down its lane at night (or in the Nether).
    static GameObject BigShroom()
    {
        GameObject plant = Level.Plant("BigShroom", health: 20, sun: 25, cd: 2);
        var shroom = plant.AddComponent<BigSgroom>();
        plant.AddComponent<Animator>();
        shroom.audioClips = Level.Clips("shroom", 1);
        shroom.Firepoint = Level.Child(plant, "Firepoint", new Vector3(-0.6f, 0.6f, 0));
        shroom.Z = Level.Child(plant, "Z");
        var spore = Engine.Prefab("Spore");
        spore.AddComponent<Rigidbody>();
        Level.Box(spore, new Vector3(0.3f, 0.3f, 0.3f), default, true);
        var bullet = spore.AddComponent<BulletM>();
        bullet.BulletSpeed = 6;
        bullet.Damage = 3;
        bullet.DisTime = 3;
        bullet.HitSound = Level.Clips("spore");
        shroom.Bullet = spore;
        return plant;
    }

    // A spider: faster than a zombie, it stops and bites what stands in front of it.
    static GameObject Spider()
    {
        Enemy body = Level.Monster("Spider", 8, 0.9f);
        var spider = body.gameObject.AddComponent<Enemy_Spider>();
        spider.MoveSpeed = 1;
        spider.Damage = 2;
        spider.AttackSound = Level.Clips("Spider/attack");
        spider.RayOringin = Level.Child(body.gameObject, "RayOrigin", new Vector3(0.4f, 0.4f, 0)).transform;
        return body.gameObject;
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WaveTests : GameTest
{
    // A blood zombie: Enemy_BloodZombie walks until its ray meets a plant or the player.
    static GameObject BloodZombie()
    {
        var enemy = Level.Monster("BloodZombie", 20);
        var walker = enemy.gameObject.AddComponent<Enemy_BloodZombie>();
        walker.MoveSpeed = 0.5f;
        walker.Damage = 3;
        walker.AttackSound = Level.Clips("BloodZombie/attack");
        // The ray starts ahead of the body along x, the way monsters walk toward the house.
        walker.RayOrigin = Level.Child(enemy.gameObject, "RayOrigin", new Vector3(0.4f, 1, 0)).transform;
        return enemy.gameObject;
    }

    static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemy");

    /// <summary>
    /// A "Zombie" counts 1 and any other monster 2, matching the values set in the wave test.
    /// </summary>
    static int Value(GameObject[] mobs) => mobs.Sum(m => m.name.StartsWith("Zombie") ? 1 : 2);

    // Kills every monster in the scene and waits until their bodies go and count as killed.
    static void KillAll()
    {
        foreach (var mob in Enemies()) mob.GetComponent<Enemy>().Hurt(100);
        // Bodies take time to go. Only after that are they counted as killed and the next wave is
        // free to come.
        Engine.Run(1.1f);
    }

    static int Count(AudioClip clip) => SoundManager.Instance.audioSource.oneShots.Count(c => c == clip);

    /// <summary>
    /// This reads the stored Setting rather than the live one, so it checks what was written.
    /// </summary>
    static Setting.SettingData Saved() => JsonUtility.FromJson<Setting.SettingData>(SaveSystem.LoadByPref("Setting"));

    // Waves come on time and on kills, each spends its value (raised in hard mode) on the pool,
    // MobSpawner adds monsters on the big waves, the banners show, and killing the last wave wins.
    [Fact]
    public void Waves_spend_their_value_on_time_and_on_kills_and_the_last_one_killed_wins()
    {
        var level = Level.Build();
        var manager = level.manager;
        // Hard mode raises each wave's value by half: 2, 4 and 6 become 3, 6 and 9.
        Setting.Instance.IsHardMode = true;
        level.spawner.Monster = new[] { Level.Zombie(), BloodZombie() };
        level.spawner.MonsterValue = new[] { 1, 2 };
        level.spawner.AppearWave = new[] { 1, 2 };
        level.spawner.WaveValueTotal = new[] { 2, 4, 6 };
        var wall = Level.Plant("Obsidian", 10000);
        // Five obsidian blocks at x 14, z 8 to 16, hold the monsters back so they stay alive
        // between waves.
        for (int z = 8; z <= 16; z += 2)
        {
            wall.transform.position = new Vector3(14, 5, z);
            Object.Instantiate(wall);
        }
        var spawnerObject = Level.Inactive("MobSpawner");
        spawnerObject.transform.position = new Vector3(-2, 5, 12);
        var mobSpawner = spawnerObject.AddComponent<MobSpawner>();
        mobSpawner.enemy = level.spawner.Monster[1];
        mobSpawner.a = new bool[2];
        mobSpawner.BurstParticalOBJ = Level.Child(spawnerObject, "Burst");
        spawnerObject.SetActive(true);
        Engine.Step();
        level.cameraMove.gameObject.SendMessage("GameStart");

        // The first wave comes at 5 s: none at 4.9 s, and three zombies worth 3 by 5.1 s.
        Engine.Run(4.9f);
        Assert.Equal(0, manager.WaveCount);
        Assert.Empty(Enemies());
        Engine.Run(0.2f);
        var first = Enemies();
        Assert.Equal(1, manager.WaveCount);
        Assert.All(first, m => Assert.Equal("Zombie(Clone)", m.name));
        Assert.Equal(3, first.Length);
        // One wave of three is done, so the bar stands at 1/3.
        Assert.Equal(1f / 3, manager.Bar.fillAmount, 3);
        Assert.False(manager.HugeWave.activeSelf);

        // The second wave comes 45 s after the first: not at 49.9 s, but by 50.1 s.
        Engine.Run(44.8f);
        Assert.Equal(1, manager.WaveCount);
        Engine.Run(0.2f);
        var second = Enemies().Except(first).ToArray();
        Assert.Equal(2, manager.WaveCount);
        // From wave 2 a blood zombie, worth 2, may be bought.
        Assert.Equal(6, Value(second));
        Assert.Contains(second, m => m.name == "BloodZombie(Clone)");
        Assert.True(manager.HugeWave.activeSelf);
        Assert.Equal(1, Count(manager.WaveSound[0]));
        // About 3 s into the big wave, MobSpawner bursts and adds one blood zombie. The summon
        // count includes it.
        Engine.Run(3.1f);
        Assert.True(mobSpawner.BurstParticalOBJ.activeSelf);
        var burst = Enemies().Except(first).Except(second);
        Assert.Equal("BloodZombie(Clone)", Assert.Single(burst).name);
        Assert.Equal(first.Length + second.Length + 1, manager.MonsterSummonCount);

        // Killing everything brings the last wave early, with its banner, the wave sound again,
        // and a full bar.
        KillAll();
        Assert.Equal(3, manager.WaveCount);
        var third = Enemies();
        Assert.Equal(9, Value(third));
        Assert.True(manager.LastWave.activeSelf);
        Assert.Equal(2, Count(manager.WaveSound[0]));
        Assert.Equal(1f, manager.Bar.fillAmount, 3);
        // MobSpawner adds two more monsters during the last wave.
        Engine.Run(3);
        Assert.Equal(2, Enemies().Except(third).Count());
        Assert.False(manager.Win);

        KillAll();
        Assert.True(manager.Win);
        Assert.True(manager.winobj.activeSelf);
        Assert.Equal(new[] { 3, 6, 9 }, level.spawner.NowWaveValue);
        Assert.Equal(3, Saved().LevelNow);
    }

    // A wave's rest that no monster allowed yet fits leaves the wave short and the game going.
    [Fact]
    public void A_wave_spends_only_what_its_allowed_monsters_fit()
    {
        var level = Level.Build();
        level.spawner.Monster = new[] { Level.Zombie(), BloodZombie() };
        level.spawner.MonsterValue = new[] { 2, 1 };
        level.spawner.AppearWave = new[] { 1, 2 };
        // Wave 1 may use only the zombie, worth 2. With 3 to spend, one zombie leaves 1, which no
        // allowed monster fits.
        level.spawner.WaveValueTotal = new[] { 3 };
        Engine.Step();
        level.cameraMove.gameObject.SendMessage("GameStart");
        Engine.Run(5.1f);
        Assert.Equal("Zombie(Clone)", Assert.Single(Enemies()).name);
    }

    // A boss level: it is not won while its boss lives; the boss's death wins it, raises and saves LevelNow.
    [Fact]
    public void A_boss_level_is_won_when_its_boss_dies()
    {
        var level = Level.Build(10, "Level10", () =>
        {
            var boss = Level.Monster("GiantZombie", 50);
            boss.IsBoss = true;
            boss.transform.position = new Vector3(4, 5, 12);
            return Object.Instantiate(boss.gameObject).GetComponent<Enemy>();
        });
        Engine.Step();

        // 49 of 50 health leaves the boss alive, so the level is not won.
        level.manager.BossEnemy.Hurt(49);
        Engine.Run(1);
        Assert.False(level.manager.Win);
        Assert.False(level.manager.winobj.activeSelf);
        level.manager.BossEnemy.Hurt(1);
        Engine.Step();
        Assert.True(level.manager.Win);
        Assert.True(level.manager.winobj.activeSelf);
        // LevelNow is saved one above the won level's number: 10 gives 11.
        Assert.Equal(11, Saved().LevelNow);
    }

    // A monster that walks past x 25.6 loses the level: time stops, the lose panel shows, the bag locks.
    [Fact]
    public void A_monster_past_the_house_loses_the_level_and_locks_the_bag()
    {
        var level = Level.Build();
        var zombie = Level.Zombie();
        // The zombie starts at x 25, just short of 25.6. It has not crossed by 0.6 s but has by
        // 1.6 s.
        zombie.transform.position = new Vector3(25, 5, 16);
        Object.Instantiate(zombie);
        Engine.Run(0.1f);
        var open = OpenBagButton.Instance;
        // The bag is opened before the monster crosses, so its closing can be seen.
        open.ButtonDown();
        Engine.Run(0.5f);
        Assert.False(LoseUI.instance.IsLose);
        Assert.True(open.Bag.activeSelf);

        Engine.Run(1);
        Assert.True(LoseUI.instance.IsLose);
        Assert.Equal(0, Time.timeScale);
        Assert.True(LoseUI.instance.LosePanel.activeSelf);
        Assert.True(open.EnemyEnter);
        Assert.False(open.Bag.activeSelf);
        Level.Build(3, "Level3");
        // Losing stopped time, and building the next level must start the clock again.
        Assert.Equal(1, Time.timeScale); // the next level's clock runs
    }

    // The win screen as the level holds it under its win object: the "NextLevel" panel, where the Describe
    // prefab goes, and the "Card" (its picture and sun cost) with WinItem, the prize that is clicked.
    static UIWinManager WinScreen(GameObject parent, Plants plant)
    {
        // The plant's name keeps two screens under one parent apart.
        var ui = Level.Child(parent, "WinUI " + plant?.name);
        var win = ui.AddComponent<UIWinManager>();
        win.targetPlants = plant;
        var next = Level.Child(ui, "NextLevel");
        Level.Child<Text>(next, "Text (Legacy)");
        var card = Level.Child(ui, "Card");
        card.AddComponent<Image>();
        card.AddComponent<Animator>();
        Level.Child<Image>(card, "Image");
        Level.Child<Text>(card, "Consume");
        var item = card.AddComponent<WinItem>();
        item.WinMusic = Level.Clips("win", 1);
        item.music = Level.Child(ui, "Music");
        item.white = Level.Child(ui, "White");
        item.BUTTONS = new[] { next, Level.Child(ui, "MainTitle") };
        item.Stuff = new[] { Level.Child(ui, "Reward") };
        // Everything shown by SetButtona or a pick starts off, so each change is seen.
        foreach (var shown in item.BUTTONS.Concat(item.Stuff).Append(item.white)) shown.SetActive(false);
        return win;
    }

    static string TextOf(Transform panel, string path) => panel.Find(path).GetComponent<Text>().text;

    // The win screen describes the won plant (or its own name and text) and shows its card; the prize
    // is picked by a click only once it may be; the buttons load the select scene and the title.
    [Fact]
    public void The_win_screen_shows_the_won_plant_its_prize_is_picked_and_its_buttons_load_the_scenes()
    {
        var level = Level.Build();
        var plant = Level.Plant("Sunflower", 5, 75).GetComponent<Plants>();
        var win = WinScreen(level.manager.winobj, plant);
        // With no plant, the screen describes itself from its own Name and DescriptionText.
        var other = WinScreen(level.manager.winobj, null);
        other.Name = "Golden apple";
        other.DescriptionText = "Heals Steve";
        level.manager.winobj.SetActive(true);
        Engine.Step();

        Assert.Equal("Sunflower", TextOf(win.transform, "NextLevel/Describe(Clone)/Name"));
        Assert.Equal("Sunflower defends its lane", TextOf(win.transform, "NextLevel/Describe(Clone)/Function"));
        Assert.Equal("返回选关界面", TextOf(win.transform, "NextLevel/Text (Legacy)"));
        Assert.Equal(plant.Atalasdata.CardSprite, win.transform.Find("Card/Image").GetComponent<Image>().sprite);
        Assert.Equal("EmptyCard", win.transform.Find("Card").GetComponent<Image>().sprite.name);
        Assert.Equal("75", TextOf(win.transform, "Card/Consume"));
        Assert.Equal("Golden apple", TextOf(other.transform, "NextLevel/Describe(Clone)/Name"));
        Assert.Equal("Heals Steve", TextOf(other.transform, "NextLevel/Describe(Clone)/Function"));

        var item = win.transform.Find("Card").GetComponent<WinItem>();
        var animator = item.GetComponent<Animator>();
        item.OnPointerEnter(new PointerEventData());
        // A click before SetPick picks nothing.
        Click();
        Assert.False(animator.GetBool("IsPick"));
        item.gameObject.SendMessage("SetPick");
        // Two clicks after SetPick still leave the card picked.
        Click();
        Click();
        Assert.True(animator.GetBool("IsPick"));
        // A pick swaps the music object for the white one and plays the win clip once.
        Assert.False(item.music.activeSelf);
        Assert.True(item.white.activeSelf);
        Assert.Equal(1, Count(item.WinMusic[0]));
        item.gameObject.SendMessage("SetButtona");
        Assert.All(item.BUTTONS.Concat(item.Stuff), shown => Assert.True(shown.activeSelf));

        // ToWhichScene chooses the select scene: 1 gives "Select_Nether", 0 gives
        // "Select_mainWorld".
        Setting.Instance.ToWhichScene = 1;
        win.LoadNextLevel();
        Engine.Step();
        Assert.Equal("Select_Nether", SceneManager.GetActiveScene().name);
        Setting.Instance.ToWhichScene = 0;
        win.LoadNextLevel();
        Engine.Step();
        Assert.Equal("Select_mainWorld", SceneManager.GetActiveScene().name);
        win.BackToMainTitle();
        Engine.Step();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    // The cart starts when a monster reaches it, drives down its lane removing each monster with its
    // drops and kill count, passes the boss and the next lane by, and goes at the end of the lawn.
    [Fact]
    public void The_lawn_cart_clears_its_lane_but_not_the_boss_and_goes()
    {
        var level = Level.Build();
        level.steve.transform.position = new Vector3(22, 5, 11); // beside the cart's lane, to pick up the drops
        var cart = Level.Inactive("Car");
        cart.transform.position = new Vector3(24.5f, 5, 10);
        Level.Box(cart, new Vector3(1.5f, 1, 1.5f), new Vector3(0, 0.5f, 0), true);
        // The ray points toward lower x, the way the cart drives.
        cart.AddComponent<Car>().RayOrigin = Level.Child(cart, "RayOrigin", new Vector3(-0.8f, 0.5f, 0)).transform;
        cart.SetActive(true);
        var zombie = Level.Zombie();
        var body = zombie.GetComponent<Enemy>();
        body.FallenStuff = new[] { Level.Drop(Stuff.Type.Zombie_meat) };
        // Every kill drops meat, at most two pieces.
        body.MaxFallCount = new[] { 2f };
        body.FallPercentage = new[] { 1f };
        var boss = Level.Monster("GiantZombie", 500);
        boss.IsBoss = true;
        GameObject Place(GameObject prefab, float x, float z)
        {
            prefab.transform.position = new Vector3(x, 5, z);
            return Object.Instantiate(prefab);
        }
        var first = Place(zombie, 21, 10);
        var second = Place(zombie, 12, 10);
        var bossInLane = Place(boss.gameObject, 6, 10);
        var nextLane = Place(zombie, 12, 14);

        // After 3 s no monster has reached the cart, so it has not moved.
        Engine.Run(3);
        Assert.Equal(24.5f, cart.transform.position.x);
        Engine.Run(7);
        Assert.True(first == null && second == null);
        Assert.True(bossInLane != null && nextLane != null);
        Assert.True(cart == null);
        // Only the two zombies in its lane count; the boss and the next lane's zombie stay.
        Assert.Equal(2, level.manager.MonsterKillCount);
        // Steve stands beside the lane, so the drops end in the bag's first slot.
        Assert.Equal((int)Stuff.Type.Zombie_meat, level.bag.slots[0].iteminfo.ItemID);
    }
}

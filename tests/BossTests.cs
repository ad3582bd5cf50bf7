using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : GameTest
{
    /// <summary>
    /// Counts one-shot plays of this exact clip object, so callers must pass the same clip instance
    /// that the code under test was given.
    /// </summary>
    static int Played(AudioClip clip) => SoundManager.Instance.audioSource.oneShots.Count(c => c == clip);

    /// <summary>
    /// The first of the clips Level.Clips gives for a name. The counts in these tests depend on it
    /// giving back the same object for the same name on every call.
    /// </summary>
    static AudioClip Clip(string name) => Level.Clips(name, 1)[0];

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// Returns the object so it can be switched off inside an initializer and still be assigned.
    /// </summary>
    static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The prefab itself is moved before cloning, so the clone starts at (x, 5, z).
    /// </summary>
    static T Place<T>(GameObject prefab, float x, float z) where T : Component
    {
        prefab.transform.position = new Vector3(x, 5, z);
        return Object.Instantiate(prefab).GetComponent<T>();
    }

    /// <summary>
    /// A prefab with a Rigidbody and a cube box of the given size whose centre is raised by half
    /// the size, so its bottom sits at the object's origin.
    /// </summary>
    static T Thrown<T>(string name, float size) where T : Component
    {
        var go = Engine.Prefab(name);
        go.AddComponent<Rigidbody>();
        Level.Box(go, Vector3.one * size, new Vector3(0, size / 2, 0), true);
        return go.AddComponent<T>();
    }

    // An atlas page: model stand, button row, slot prefab, four texts, rows (each with a "Data" text).
    static (Transform, Transform, GameObject, Text[], GameObject[]) Page(GameObject page, int rows)
    {
        var slot = Engine.Prefab("AtlasSlot");
        slot.AddComponent<AtlasButton>();
        Level.Child<Text>(slot, "Text");
        // Each row is returned as the parent of its "Data" text, so Shown reads the row's own
        // active state.
        return (Level.Child(page, "SummonPoint", new Vector3(-2, 5, 0)).transform, Level.Child(page, "Slots").transform, slot,
            Enumerable.Range(0, 4).Select(i => Level.Child<Text>(page, "Text" + i)).ToArray(),
            Enumerable.Range(0, rows).Select(i => Level.Child<Text>(Level.Child(page, "Row" + i), "Data").transform.parent.gameObject).ToArray());
    }

    static GameObject AtlasMonster(string name, int appearWhen)
    {
        var mob = Level.Monster(name, 20);
        var data = mob._data = ScriptableObject.CreateInstance<MonsterData>();
        (data.name, data.health, data.AppearWhen) = (name, "20", appearWhen);
        return mob.gameObject;
    }

    // A page's buttons ("(locked)" if hidden) and rows shown (x) or hidden (-).
    static string Shown(Transform slots, GameObject[] rows) => string.Join(" ", Enumerable.Range(0, slots.childCount)
        .Select(i => slots.GetChild(i).gameObject.activeSelf ? slots.GetChild(i).Find("Text").GetComponent<Text>().text : "(locked)")
        .Append(string.Concat(rows.Select(row => row.activeSelf ? "x" : "-"))));

    /// <summary>
    /// Plants come before enemies, so the expected strings list the plant model first.
    /// </summary>
    static string Models() => string.Join(" ", Tagged("Plants").Concat(Tagged("Enemy")).Select(model => model.name));

    // A button per entry (a locked one hidden), the chosen model and texts, empty rows hidden.
    [Fact]
    public void The_atlas_shows_each_unlocked_entry_with_its_model_and_texts_and_its_camera_goes_and_comes_back()
    {
        Engine.OpenScene("Atalas", 22);
        Level.Always();
        // At level 5, entries that appear at 1 or 5 are unlocked and those that appear at 9 are
        // locked, so an entry whose threshold equals LevelNow is shown.
        Setting.Instance.LevelNow = 5;
        var peashooter = Level.Plant("Peashooter", 300, 100);
        var data = peashooter.GetComponent<Plants>().Atalasdata;
        (data.type, data.Health) = ("Shooter", "300");
        var plants = new GameObject("Plants").AddComponent<AtlasPlant>();
        (plants.SummonPoint, plants.SlotParent, plants.slott, plants.texts1, plants.texts2) = Page(plants.gameObject, 8);
        plants.plant = new[] { peashooter, Level.Plant("Sunflower", 300), Level.Plant("WitherRose", 300, appearLevel: 9) };
        var monsters = new GameObject("Monsters").AddComponent<AtlasMonster>();
        (monsters.SummonPoint, monsters.SlotParent, monsters.slott, monsters.texts1, monsters.texts2) = Page(monsters.gameObject, 5);
        monsters.Monsters = new[] { AtlasMonster("Creeper", 1), AtlasMonster("Skeleton", 5), AtlasMonster("Ghast", 9) };
        var cameras = new GameObject("AtlasCamera").AddComponent<AtalasCameraManager>();
        var animator = Level.Child<Animator>(cameras.gameObject, "Camera");
        Engine.Step();

        // Buttons are listed in child order, followed by one character per row: three of
        // Peashooter's eight rows are filled.
        Assert.Equal("Peashooter Sunflower (locked) xxx-----", Shown(plants.SlotParent, plants.texts2));
        Assert.Equal("Creeper Skeleton (locked) x----", Shown(monsters.SlotParent, monsters.texts2));
        // At the start, only the first entry of each page is summoned as a model.
        Assert.Equal("Peashooter(Clone) Creeper(Clone)", Models());
        Assert.Equal("Shooter", plants.texts1[1].text);
        plants.SlotParent.GetChild(1).GetComponent<AtlasButton>().ButtonDown();
        // Monster buttons use their own handler, ButtonDownMonster, not ButtonDown.
        monsters.SlotParent.GetChild(1).GetComponent<AtlasButton>().ButtonDownMonster();
        // The model swap and the row update are checked one frame after the clicks.
        Engine.Step();
        Assert.Equal("Sunflower(Clone) Skeleton(Clone)", Models());
        Assert.Equal("Peashooter Sunflower (locked) -xx-----", Shown(plants.SlotParent, plants.texts2));

        cameras.Go();
        // Go and Back are exclusive: each call sets its own flag and clears the other.
        Assert.True(animator.GetBool("Go") && !animator.GetBool("Back"));
        cameras.Back();
        Assert.True(animator.GetBool("Back") && !animator.GetBool("Go"));
    }

    static GameObject Dash(string name, bool other)
    {
        var dash = Thrown<Attack_Dash>(name, 2);
        (dash.Speed, dash.IsOther, dash.audioc) = (20, other, Clip(name));
        return dash.gameObject;
    }

    static Enemy Boss(string name, int health, Vector3 position)
    {
        // Every boss here is a monster flagged IsBoss and placed by hand.
        var body = Level.Monster(name, health, 4);
        body.IsBoss = true;
        body.transform.position = position;
        return body;
    }

    // The giant zombie in lane 18 with its ground strike, dash, ground wave and fireball.
    static Enemy GiantZombie()
    {
        var body = Boss("GiantZombie", 1800, new Vector3(4, 5, 18));
        var go = body.gameObject;
        var boss = go.AddComponent<Boss_GiantZombie>();
        boss.egiant = go.AddComponent<Enemy_GiantZombie>();
        (boss.egiant._animator, boss.enemy, boss.audioclip) = (go.GetComponent<Animator>(), body, Level.Clips("GiantZombie/boss", 7));
        // Both eyes start shut, and only hard mode opens them.
        boss.eyes = new[] { Off(Level.Child(go, "Eye0")), Off(Level.Child(go, "Eye1")) };
        boss.startpos = Level.Child(go, "Mouth", new Vector3(1, 3, 0)).transform;
        (boss.Partical_Grass, boss.Dash, boss.HitGround) = (Engine.Prefab("Grass"), Dash("Dash", false), Dash("HitGround", true));
        var fireBall = Thrown<FireBall>("FireBall", 0.4f);
        (fireBall.TargetPos, fireBall.Fire, boss.FireBall) = (Vector3.right, Clip("fireball"), fireBall.gameObject);
        // The strike box starts off; the test checks that it is off again after the strike.
        boss.AtkNormol = Off(Level.Child(go, "AtkNormol", new Vector3(2, 0, 0)));
        Level.Box(boss.AtkNormol, new Vector3(2, 2, 1.5f), new Vector3(0, 1, 0), true);
        boss.AtkNormol.AddComponent<AtKnORM>().Self = go;
        // A clone is returned, so the built object stays untouched as its template.
        return Object.Instantiate(go).GetComponent<Enemy>();
    }

    // Attacks every 6 s, monsters every 7 s; strike and dash hurt all but itself; each fake death (its
    // animation events) adds a fireball to its roar, then a ground wave to its strike; it changes lane; the bar.
    [Fact]
    public void The_giant_zombie_attacks_on_time_strikes_dashes_roars_and_changes_lane_as_its_bar_fills()
    {
        var level = Level.Build(10, "Level10", GiantZombie);
        level.spawner.Monster = new[] { Level.Zombie() };
        // Steve stands in the boss's lane, 16 units away, so the dash and the wave reach him.
        level.steve.transform.position = new Vector3(20, 5, 18);
        // The Dirt block takes the strike: 700 - 500 leaves the 200 checked after Attack_Normal.
        var struck = Place<Plants>(Level.Plant("Dirt", 700), 5, 18);
        var husk = Place<Enemy>(Level.Monster("Husk", 500).gameObject, 16, 18);
        Engine.Step();
        level.cameraMove.GameStart();
        var boss = level.manager.BossEnemy;
        var giant = boss.GetComponent<Boss_GiantZombie>();

        // At 5.9 s no attack is chosen yet. At 6.1 s IsAttack is 1 to 3.
        Engine.Run(5.9f);
        Assert.Equal(0, giant.egiant._animator.GetInteger("IsAttack"));
        Engine.Run(0.2f);
        Assert.InRange(giant.egiant._animator.GetInteger("IsAttack"), 1, 3);
        // Only the boss and the husk are here at 6.1 s; the spawner's zombie joins at 5.9 + 0.2 +
        // 0.9 = 7.0 s.
        Assert.Equal(2, Tagged("Enemy").Length);
        Engine.Run(0.9f);
        Assert.Equal(3, Tagged("Enemy").Length);

        // Calls the method an animation event would call, by name.
        giant.SendMessage("Attack_Normal");
        Engine.Run(0.2f);
        Assert.True(struck.Health == 200 && !giant.AtkNormol.activeSelf);
        giant.SendMessage("DashAttack");
        Engine.Run(1.5f);
        Assert.True(struck == null);
        // The dash clears the 200 left on the Dirt block, hurts Steve and takes the husk from 500
        // to 100. The boss keeps all 1800.
        Assert.Equal((11, 100, 1800), (level.steve.Health, husk.Health, boss.Health));

        // 1800 - 1201 leaves 599, below both marks.
        boss.Hurt(1201);
        // Two fake deaths, each an eye then a roar. Each one upgrades an attack for the strike
        // that follows.
        foreach (var fakeDeath in new[] { "EyeWhite", "PlaySound_Roar", "EyeWhite", "PlaySound_Roar" }) giant.SendMessage(fakeDeath);
        giant.SendMessage("Attack_Normal");
        Engine.Run(1.5f);
        // Five plays of the shared fireball clip.
        Assert.Equal(5, Played(Clip("fireball")));
        Assert.Equal((7, 95), (level.steve.Health, husk.Health));

        giant.SendMessage("ChangeXX");
        Engine.Run(3);
        // The boss has left lane 18 and stands in another lane between 8 and 16, within 0.1.
        Assert.InRange(boss.transform.position.z, 7.9f, 16.1f);
        // The bar shows the share of health lost: 1 - 599/1800 is about 0.667, checked to three
        // decimals.
        Assert.Equal(1 - 599f / 1800, level.manager.Bar.fillAmount, 3);
    }

    // Fake deaths below each health mark; in hard mode 3000 health and an eye opening at the first two.
    [Theory]
    [InlineData(false, 1800, new[] { 1200, 600 })]
    [InlineData(true, 3000, new[] { 2400, 1800, 1200, 600 })]
    public void The_giant_zombie_fakes_death_below_each_health_mark(bool hardMode, int health, int[] marks)
    {
        var level = Level.Build(10, "Level10", GiantZombie);
        // Hard mode is set before the first frame, while the boss's health is still unset, so it
        // starts with 3000.
        Setting.Instance.IsHardMode = hardMode;
        Engine.Step();
        var boss = level.manager.BossEnemy;
        var animator = boss.GetComponent<Animator>();
        Assert.Equal(health, boss.Health);
        foreach (int mark in marks)
        {
            boss.Hurt(boss.Health - mark);
            Engine.Step();
            Assert.False(animator.GetBool("IsFakeDeath"));
            boss.Hurt(1);
            Engine.Step();
            Assert.True(animator.GetBool("IsFakeDeath"));
            boss.SendMessage("SetAnimF_Fdeath");
            // Normal mode opens no eye. Hard mode opens eye 0 from the first mark and eye 1 from
            // the 1800 mark on.
            Assert.Equal(new[] { hardMode, hardMode && mark <= 1800 }, boss.GetComponent<Boss_GiantZombie>().eyes.Select(eye => eye.activeSelf));
        }
    }

    // The wither, and WitherBoss waiting inactive (its light a beam down lane 16).
    static Enemy Wither()
    {
        var bullet = Thrown<WitherBullet>("WitherBullet", 0.1f);
        (bullet.Shoot, bullet.Explode, bullet.HitPartical) = (Clip("Wither/shoot"), Level.Clips("Wither/blast"), Engine.Prefab("Hit"));
        bullet.BoomBOX = Thrown<FireBallBoom>("WitherBoom", 2).gameObject;
        // WitherBoss has 500 health and sits in lane 14 like the wither.
        var boss = Boss("WitherBoss", 500, new Vector3(9, 6, 14)).gameObject.AddComponent<WitherBoss>();
        (boss.musicforPhase2, boss.clips, boss.him) = (Clip("WitherBoss/music"), Level.Clips("WitherBoss/roar", 1), Level.Child(boss.gameObject, "him"));
        (boss.firePOints, boss.bullets) = (new[] { boss.transform }, new[] { bullet.gameObject });
        (boss.boneAttack, boss.WitherSkeleton) = (Thrown<FireBallBoom>("Bone", 1).gameObject, Level.Monster("WitherSkeleton", 30).gameObject);
        var light = Off(Level.Child(boss.gameObject, "HighEnergyLight", new Vector3(8, -1, 2)));
        // The light's box is 16 long, so its beam runs down a lane.
        Level.Box(light, new Vector3(16, 1, 1), new Vector3(0, 0.5f, 0), true);
        boss.HighEnergyLights = new[] { light };
        light.AddComponent<HighEnergyLights>();
        // Switched off before it is cloned as Phase2, so the second phase also waits inactive.
        Off(boss.gameObject);

        var go = Boss("Wither", 1000, new Vector3(9.14f, 5.83f, 14)).gameObject;
        Level.Child(go, "wither.arma");
        var wither = go.AddComponent<Wither>();
        (wither.material, wither.boom, wither.EXPLODE) = (Resources.Load<Material>("Material/wither"), Engine.Prefab("Boom"), Level.Clips("Wither/explode"));
        (wither.sprwan, wither.StartRoar, wither.end) = (Clip("Wither/idle"), Clip("Wither/roar"), Clip("Wither/end"));
        (wither.firePOints, wither.bullets) = (new[] { Level.Child(go, "Head", new Vector3(0.6f, 0.3f, 0)).transform }, new[] { bullet.gameObject });
        (wither.DashPartical, wither.AnimBlock) = (Off(Level.Child(go, "DashPartical")), new GameObject("AnimBlock"));
        // Only the first idle sound starts active.
        wither.bossIdleSounds = new[] { new GameObject("BossSound"), Off(new GameObject("BossSound2")) };
        wither.Phase2 = Object.Instantiate(boss.gameObject);
        return Object.Instantiate(go).GetComponent<Enemy>();
    }

    // 15 s charge, blast, 4 shots at its lane after 10 s, lane change when hurt, phase 2 below 700; then
    // WitherBoss holds the bar, changes the music, attacks by its ray check and at random; its death wins.
    [Fact]
    public void The_wither_charges_blows_up_shoots_and_changes_lane_then_its_second_phase_attacks_and_its_death_wins()
    {
        var level = Level.Build(20, "Level20", Wither);
        // Steve stands in lane 4, out of the wither's way.
        level.steve.transform.position = new Vector3(20, 5, 4);
        var target = Place<Plants>(Level.Plant("Obsidian", 1000), 12, 16);
        var enemy = level.manager.BossEnemy;
        var wither = enemy.GetComponent<Wither>();
        // At 14.92 s the wither is still charging and invincible, so 100 damage leaves it at 1000.
        Engine.Run(14.92f);
        enemy.Hurt(100);
        Assert.Equal(1000, enemy.Health);
        Engine.Run(0.2f);
        Assert.False(enemy.Invincible);
        // By 15.12 s the blast has played exactly one explode clip.
        Assert.Equal(1, wither.EXPLODE.Sum(Played));
        Engine.Run(14.2f);
        // Four shots of 7 damage each leave the obsidian at 972.
        Assert.Equal(1000 - 4 * 7, target.Health);

        enemy.Hurt(60);
        // A hit sends it to another lane within 2.5 s.
        Engine.Run(2.5f);
        Assert.NotEqual(14, System.Math.Round(enemy.transform.position.z));
        target.transform.position += Vector3.right * 20; // a delayed shot finds its lane empty
        // Shoot runs in the frame in which the lane holds nothing.
        wither.Invoke("Shoot", 0);
        Engine.Step();
        target.transform.position -= Vector3.right * 20;

        // Health is brought to 699, the first value below 700, so phase 2 begins.
        enemy.Hurt(enemy.Health - 699);
        Engine.Step();
        Assert.True(wither.AnimBlock.activeSelf && enemy.GetComponent<Animator>().GetBool("Change"));
        // 1 - 699/1000 = 0.301.
        Assert.Equal(1 - 699f / 1000, level.manager.Bar.fillAmount, 3);
        enemy.SendMessage("ChangeState");
        var second = wither.Phase2.GetComponent<Enemy>();
        var animator2 = second.GetComponent<Animator>();
        Engine.Step();
        // The bar starts over, now following WitherBoss.
        Assert.Equal(0, level.manager.Bar.fillAmount);
        Assert.Equal(Clip("WitherBoss/music"), MusicManager.instance.audioSource[0].clip);
        // Attack 1, the ray check, is chosen within 8.1 s.
        Engine.Run(8.1f);
        Assert.Equal(1, animator2.GetInteger("Attack"));
        // With the attack index cleared, the next attack is picked at random from 3 to 5 within 7
        // s.
        second.SendMessage("SetATKAnimIntZero");
        Engine.Run(7);
        Assert.InRange(animator2.GetInteger("Attack"), 3, 5);

        int health = target.Health;
        foreach (var attack in new[] { "AttackFour", "AttackFive", "AttackThree" }) second.SendMessage(attack);
        Engine.Run(1);
        // One of the attacks takes 500, and five shots take 7 each.
        Assert.Equal(health - 500 - 5 * 7, target.Health);
        Assert.Equal(6, Tagged("Enemy").Count(mob => mob.transform.position.y == 20));
        // 500 is all of WitherBoss's health, so this hit kills it.
        second.Hurt(500);
        Engine.Step();
        Assert.True(level.manager.Win);
        Object.Destroy(target.gameObject);
        Engine.Step();
        second.SendMessage("AttackOne"); // nothing left in its lane to shoot at
        Engine.Run(1);
    }
}

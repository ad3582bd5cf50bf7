/*
 * Tests of monsters against plants, the player, cells and one another. Mob builds each monster
 * prefab: a body from Level, then the script named "Enemy_" + kind, whose public fields are filled
 * by name through reflection. Place moves a prefab before instantiating it, so the copy starts in
 * the right spot. Play steps the game in 0.1 s frames and drives the slimes' jumps. Attack sends
 * animation events by name, so a test decides when each blow lands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MonsterTests : GameTest
{
    // A monster is hurt, dies at 0, counts as killed and drops its items, which Steve picks up.
    [Fact]
    public void A_monster_is_hurt_dies_counts_as_killed_and_drops_its_items()
    {
        var level = Level.Build();
        var prefab = Level.Zombie(health: 5);
        var body = prefab.GetComponent<Enemy>();
        (body.FallenStuff, body.MaxFallCount, body.FallPercentage) = (new[] { Level.Drop(Stuff.Type.Zombie_meat) }, new[] { 3f }, new[] { 1f });
        // Steve stands near the zombie so the drops reach him and go into the bag.
        Stand(level, 0, 12);
        var zombie = Place(prefab, 1.5f, 12).GetComponent<Enemy>();
        Engine.Step();

        // Health 5 − 2 = 3, and the hit flashes the skin to (2, 0, 0).
        zombie.Hurt(2);
        Assert.Equal(3, zombie.Health);
        Assert.Equal(new Color(2, 0, 0), zombie.Skinmeshrenderer[0].material.color);
        // The second hit brings health to 0, which marks the zombie dead. The object is still
        // there after a frame and is gone within 1.5 s, when it is counted and its drops fall.
        zombie.Hurt(3);
        Engine.Step();
        Assert.True(zombie.IsDead);
        Assert.True(zombie != null);

        Engine.Run(1.5f);
        Assert.True(zombie == null);
        Assert.Equal(1, level.manager.MonsterKillCount);
        var picked = level.bag.slots[0].iteminfo;
        Assert.Equal((int)Stuff.Type.Zombie_meat, picked.ItemID);
        Assert.InRange(picked.ItemAmount, 1, 3);
    }

    // Fire (5 s, not AntiFire), magma, soul sand, soul damage (10 s), a step, Invincible, Enemy_ForEnderman.
    [Fact]
    public void Fire_magma_soul_sand_soul_damage_and_steps_act_on_a_monster()
    {
        Level.Build();
        // The cells' tops are at y 4.5, and the plain cell at y 5.5 makes a step one unit higher
        // on row 18.
        Place(Level.GridCell(Grid.BlockType.Soul_Sand), 4, 8, 4.5f);
        Place(Level.GridCell(Grid.BlockType.magma), 4, 10, 4.5f);
        Place(Level.GridCell(Grid.BlockType.magma), 4, 12, 4.5f);
        Place(Level.GridCell(), 3, 18, 5.5f);
        var fireproof = Mob("Spider");
        fireproof.GetComponent<Enemy>().AntiFire = true;
        // AntiFire protects this spider from fire and from the magma cell it stands on: its health
        // stays 30.
        fireproof.GetComponent<Enemy>().SelectMaterialByhand = false; // its renderers found among children, not all with one
        Enemy sand = Spider(4, 8), magma = Spider(4, 10), burning = Spider(0, 14), soul = Spider(0, 16), jumper = Spider(1.5f, 18),
            antiFire = Place(fireproof, 4, 12).GetComponent<Enemy>();
        var ender = Engine.Prefab("Enderman");
        ender.AddComponent<Rigidbody>();
        ender.AddComponent<Animator>();
        Level.Child<SkinnedMeshRenderer>(ender, "Body");
        Level.Child(ender, "Eyes");
        var enderBody = ender.AddComponent<Enemy_ForEnderman>();
        (enderBody.Health, enderBody.掉落延迟时间, enderBody.DieSmoke, enderBody.DeathSounds) = (3, 1, Resources.Load<GameObject>("DiePartical"), Level.Clips("die"));
        enderBody = Place(ender, 21.5f, 12).GetComponent<Enemy_ForEnderman>();
        Engine.Step();

        burning.GotFireDam();
        antiFire.GotFireDam();
        soul.GotSoulDam();
        sand.Invincible = true;
        // Invincible keeps the sand spider at 30 despite Hurt(5).
        sand.Hurt(5);
        enderBody.Hurt(4);
        Assert.Equal(Color.red, enderBody.Skinmeshrenderer[0].material.color);
        Engine.Run(0.1f);
        // After 0.1 s the magma spider has lost 1, soul sand has cut a speed of 1 to 0.6, and soul
        // damage has halved both the walk and the animation.
        Assert.Equal((30, 29, 0.6f, 0.5f, 0.5f), (sand.Health, magma.Health, Speed(sand.gameObject), Speed(soul.gameObject), soul.GetComponent<Animator>().speed));
        Assert.True(burning.Fire.activeSelf && !antiFire.Fire.activeSelf);
        Engine.Run(0.6f);
        Assert.Equal((28, 29), (magma.Health, burning.Health));
        Assert.True(jumper.transform.position.y > 5.5f);
        Engine.Run(4.4f);
        Assert.True(enderBody == null);
        Assert.False(burning.Fire.activeSelf);
        // The fire lasts five seconds, cost 30 − 22 = 8 health, and is out by 5.1 s. At 10.1 s the
        // soul damage is over and speeds are back to 1.
        Assert.Equal((22, 30), (burning.Health, antiFire.Health));
        Engine.Run(5);
        Assert.Equal((22, 1f, 1f), (burning.Health, Speed(soul.gameObject), soul.GetComponent<Animator>().speed));
    }

    // Each walker stops at a plant, hurts it through its attack (an animation event; a zombie bites by its
    // AttackBox) and goes on when it is gone (below 0); it stops at the player and hurts him.
    [Fact]
    public void Each_walker_stops_at_a_plant_and_the_player_and_hurts_them()
    {
        var level = Level.Build();
        Stand(level, 0, 20);
        // Each row gives a kind, its starting gap to its plant, the plant's health and the
        // animation event that lands its blow. The zombie's event is empty because its AttackBox
        // bites without one.
        var rows = new (string kind, float gap, int health, string attack)[]
        {
            ("Zombie", 2.4f, 3, ""), ("Skeleton", 5, 3, "Shoot"), ("Piglin_Shoot", 7, 3, "Shoot"), ("Spider", 3, 3, "Attack"),
            ("Zombiepig", 2.5f, 3, "Attack"), ("PigLIn", 2.5f, 3, "Attack"), ("HogLIn", 4, 499, "Attack"), ("Slime", 3, 3, "Attack"),
            ("Enderman", 2.5f, 3, "Attack"), ("Wither", 2.5f, 3, "Attack"), ("BloodZombie", 2.5f, 12, "Attack"),
        };
        // The first six rows have plants at x 12, the rest at x 20. Rows sit at z 8, 10 … 18,
        // repeating after six.
        var spots = rows.Select((row, i) => new Vector3(i < 6 ? 12 : 20, 5, 8 + 2 * (i % 6))).ToArray();
        var plants = rows.Select((row, i) => Plant(spots[i].x, spots[i].z, row.health)).ToArray();
        var walkers = rows.Select((row, i) => Place(Mob(row.kind), spots[i].x - row.gap, spots[i].z)).ToArray();
        Play(2.5f, walkers);
        var stops = walkers.Select(walker => walker.transform.position.x).ToArray();
        // Another 0.1 s in which none move shows they have stopped. Each must have walked at least
        // 0.2 and stopped at least 0.6 short of its plant.
        Play(0.1f, walkers);
        for (int i = 0; i < rows.Length; i++)
        {
            Assert.InRange(stops[i], spots[i].x - rows[i].gap + 0.2f, spots[i].x - 0.6f);
            Assert.Equal((stops[i], rows[i].health), (walkers[i].transform.position.x, plants[i].Health));
            Attack(walkers[i], rows[i].attack);
        }
        // One blow costs a plant at least 2, the Damage Mob gives every script.
        Play(0.9f, walkers);
        for (int i = 0; i < rows.Length; i++)
            Assert.True(plants[i].Health <= rows[i].health - 2, rows[i].kind);

        for (int i = 0; i < rows.Length; i++)
        {
            // The hoglin's second event is ChangeState; after it its 499-health plant is gone like
            // the others.
            Attack(walkers[i], rows[i].kind == "HogLIn" ? "ChangeState" : rows[i].attack);
            Play(0.9f, walkers);
            Assert.True(plants[i] == null, rows[i].kind);
            // Steve moves onto the empty spot, so the same walker now stops at him and hurts him
            // by 2.
            level.steve.transform.position = spots[i];
            Play(0.6f, walkers);
            float x = walkers[i].transform.position.x;
            int health = level.steve.Health;
            Play(0.1f, walkers);
            Attack(walkers[i], rows[i].attack);
            Play(0.4f, walkers);
            Assert.True(x == walkers[i].transform.position.x && health - 2 == level.steve.Health, rows[i].kind);
            // Each walker is removed so it cannot reach Steve during the rows that follow.
            Object.Destroy(walkers[i]);
        }
        int burning = level.steve.Health;
        // Steve keeps losing health after every walker is gone: 1 in 0.3 s.
        Engine.Run(0.3f);
        Assert.Equal(burning - 1, level.steve.Health);

        // Health 4 means two bites bring the plant to 0.
        var plant = Plant(12, 10, 4); // bitten to 0 it stands till the next bite, then the zombie walks on
        var zombie = new[] { Place(Mob("Zombie"), 10, 10) };
        while (plant.Health > 0) Play(0.1f, zombie);
        float at = zombie[0].transform.position.x;
        Play(0.7f, zombie);
        Assert.True(plant != null && at == zombie[0].transform.position.x);
        Play(0.6f, zombie);
        Assert.True(plant == null && zombie[0].transform.position.x > at + 0.2f);
    }

    // Piglins spare a player in a gold helmet unless brute or hated (he hits them); a pigman he hits turns
    // on him; a slime splits as it dies; an enderman leaves its lane when a pea comes near.
    [Fact]
    public void Piglins_spare_gold_pigmen_anger_slimes_split_endermen_jump_lanes()
    {
        var level = Level.Build();
        // A gold helmet makes plain piglins pass Steve; the brute stops at him anyway.
        level.hand.GoldCount[0] = 1;
        Stand(level, 5, 12);
        var brute = Mob("PigLIn");
        brute.GetComponent<Enemy_PigLIn>().IsBrute = true;
        var piglins = new[] { Place(brute, 3, 12), Place(Mob("PigLIn"), 2.3f, 12), Place(Mob("Piglin_Shoot"), 2.7f, 12) };
        var slime = Mob("Slime");
        slime.GetComponent<Enemy_Slime>().Slime = new[] { Mob("Slime") };
        slime = Place(slime, 20, 12);
        var ender = Place(Mob("Enderman"), 16, 8);
        var pea = Shot<Bullet>("Pea", 0.3f);
        (pea.tag, pea.BulletSpeed, pea.HitSound) = ("Bullet", 5, Level.Clips("pea"));
        Place(pea.gameObject, 20, 8, 5.5f);
        Engine.Run(1.8f);

        Assert.True(Speed(piglins[0]) == 0 && Speed(piglins[1]) > 0 && Speed(piglins[2]) > 0);
        // After Steve sweeps, all three turn on him and stop, and one event each costs him 3 × 2 =
        // 6.
        level.steve.Sweep();
        Engine.Run(0.1f);
        Assert.True(piglins.All(piglin => Speed(piglin) == 0));
        int health = level.steve.Health;
        foreach (var piglin in piglins) piglin.SendMessage("Attack");
        Assert.Equal(health - 6, level.steve.Health);
        // The pea flying along row 8 has sent the enderman to one of the rows at z 10 to 16.
        Assert.Contains(ender.transform.position.z, new[] { 10f, 12, 14, 16 });

        int summoned = level.manager.MonsterSummonCount;
        // Thirty is the slime's full health. It splits into two slimes on the rows beside its own,
        // 12 ± 2, and each counts as summoned.
        slime.GetComponent<Enemy>().Hurt(30);
        Engine.Step();
        var halves = GameObject.FindGameObjectsWithTag("Enemy").Where(g => g.GetComponent<Enemy_Slime>() != null && g != slime);
        Assert.Equal(new[] { 10f, 14f }, halves.Select(g => g.transform.position.z).OrderBy(z => z));
        Assert.Equal(summoned + 2, level.manager.MonsterSummonCount);

        var plant = Plant(14, 16, 50);
        var pigman = Place(Mob("Zombiepig"), 11.5f, 16);
        Engine.Run(1.2f);
        Assert.Equal(0, Speed(pigman));
        // Steve is swept at the pigman, which leaves its plant for him: it moves off row 16, its
        // blow costs him 2, and the plant keeps its 50.
        Stand(level, 12.5f, 14.4f);
        level.steve.Sweep();
        Engine.Run(1.5f);
        Assert.True(Speed(pigman) == 0 && pigman.transform.position.z < 15.8f);
        health = level.steve.Health;
        Attack(pigman, "Attack");
        Assert.Equal((health - 2, 50), (level.steve.Health, plant.Health));
    }

    // A ghast fires at the nearest in its lane, the blast hurts around; a blaze's fireballs hurt, burn, light TNT.
    [Fact]
    public void Ghasts_and_blazes_fireballs_hurt_burn_and_light_tnt()
    {
        var level = Level.Build();
        Stand(level, 10.5f, 12);
        Plants near = Plant(10, 12), far = Plant(14, 12), burnt = Plant(9, 8);
        var slime = Place(Mob("Slime"), 9, 12).GetComponent<Enemy>();
        // The ghast floats at height 6 and stops to fire on row 12.
        var ghast = Place(Mob("Ghast"), 4.5f, 12, 6).GetComponent<Enemy_Ghast>();
        var blaze = Mob("Blaze");
        Place(blaze, 3, 8, 6);
        Place(blaze, 3, 16, 6);
        var tnt = Place(Resources.Load<GameObject>("TNT"), 8, 8);
        Engine.Run(2);

        Assert.Equal(0, Speed(ghast.gameObject));
        // Its target is the plant at x 10, the nearest in its row.
        Assert.Equal(near.transform, ghast.TargetTrans);
        ghast.SendMessage("Shoot");
        Engine.Run(0.6f);
        // The blast costs the near plant 7 and the slime 6; the far plant at x 14 is out of its
        // reach.
        Assert.Equal((23, 30, 15, 24), (near.Health, far.Health, level.steve.Health, slime.Health));

        // Steve moves into the upper blaze's row, where its fireballs hurt and burn him.
        Stand(level, 9, 16);
        Engine.Run(3.2f);
        // The plant on row 8 loses more than four blows of 2 and Steve more than four of 1. The
        // TNT in that row is lit, which shows as its tag being Untagged.
        Assert.True(burnt.Health < 30 - 4 * 2 && level.steve.Health < 15 - 4 * 1);
        Assert.Equal("Untagged", tnt.tag);
    }

    // A creeper blows up (EnableBox) at a plant: the blast hurts around but obsidian, lights TNT, or cells.
    [Fact]
    public void Creepers_blow_up_at_a_plant_and_fire_creepers_set_cells_alight()
    {
        var level = Level.Build();
        Stand(level, 10, 14);
        Plants plant = Plant(14, 12), obsidian = Plant(12, 14);
        // AntiBoom keeps this plant at full health inside the blast.
        obsidian.AntiBoom = true;
        var zombie = Place(Level.Zombie(30), 10, 10).GetComponent<Enemy>();
        var tnt = Place(Resources.Load<GameObject>("TNT"), 12, 10);
        Plant(22, 16);
        var creepers = new[] { Place(Mob("Creeper"), 10.5f, 12), Place(Mob("Creeper"), 18.5f, 16) };
        var fire = creepers[1].GetComponent<Enemy_Creeper>();
        (fire.type, fire.BoomBox.GetComponent<BoomBox>().IsFireBoom) = (Enemy_Creeper.CreeperType.Fire, true);
        Engine.Run(1.2f);

        Assert.True(creepers.All(creeper => Speed(creeper) == 0));
        foreach (var creeper in creepers) creeper.SendMessage("EnableBox");
        Engine.Run(0.2f);
        // The blast takes its Damage of 10 from the plant beside the creeper (30 → 20).
        Assert.Equal((20, 30, 10, 24), (plant.Health, obsidian.Health, level.steve.Health, zombie.Health));
        // The TNT at z 10 is lit and thrown away from the creeper at z 12, toward lower z.
        Assert.True(tnt.tag == "Untagged" && tnt.GetComponent<Rigidbody>().velocity.z < 0);
        var fires = GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.GetComponent<Fire_1>() != null).Select(g => (g.transform.position.z, g.transform.position.x));
        // The fire creeper sets six cells alight: rows 14 and 16 at x 18, 20 and 22.
        Assert.Equal(new[] { (14f, 18f), (14f, 20f), (14f, 22f), (16f, 18f), (16f, 20f), (16f, 22f) }, fires.OrderBy(p => p));
        Assert.True(creepers.All(creeper => creeper == null));
        Assert.Equal(2, level.manager.MonsterKillCount);
    }

    // In the "Atalas" scene monsters stand still, the big mushroom does not shoot; they go when a level starts.
    [Fact]
    public void In_the_atlas_monsters_and_plants_stand_still_till_a_level_starts()
    {
        // Build index −1 with the scene name "Atalas".
        var level = Level.Build(-1, "Atalas");
        var shroom = Level.Plant("BigShroom", 30);
        shroom.AddComponent<Animator>();
        var big = shroom.AddComponent<BigSgroom>();
        (big.Firepoint, big.Z) = (Level.Child(shroom, "Firepoint"), Level.Child(shroom, "Z"));
        shroom = Place(shroom, 14, 8);
        var kinds = new[] { "BloodZombie", "Spider", "Zombiepig", "PigLIn", "Piglin_Shoot", "HogLIn", "Skeleton", "Slime", "Enderman", "Wither", "Creeper", "Ghast", "Blaze" };
        var monsters = kinds.Select((kind, i) => Place(Mob(kind), 2 + 1.5f * i, 18)).Append(Place(Mob("Spider"), 10, 8)).ToArray();
        var places = monsters.Select(monster => monster.transform.position).ToArray();
        Engine.Run(1);

        Assert.Equal(places, monsters.Select(monster => monster.transform.position));
        Assert.False(shroom.GetComponent<Animator>().GetBool("Shoot"));
        // GameStart clears every placed monster.
        level.cameraMove.GameStart();
        Engine.Step();
        Assert.True(monsters.All(monster => monster == null));
    }

    static GameObject Place(GameObject prefab, float x, float z, float y = 5)
    {
        // The prefab itself is moved before the copy is made, so its later copies start from the
        // last position given.
        prefab.transform.position = new Vector3(x, y, z);
        return Object.Instantiate(prefab);
    }

    static void Stand(Level level, float x, float z) => level.steve.transform.position = new Vector3(x, 5, z);

    /// <summary>
    /// A plant from Level named "Dirt" with the given health.
    /// </summary>
    static Plants Plant(float x, float z, int health = 30) => Place(Level.Plant("Dirt", health), x, z).GetComponent<Plants>();

    static Enemy Spider(float x, float z) => Place(Mob("Spider"), x, z).GetComponent<Enemy>();

    /// <summary>
    /// Zero means the monster has stopped.
    /// </summary>
    static float Speed(GameObject monster) => monster.GetComponent<Rigidbody>().velocity.magnitude;

    // Runs frames, playing the slime's jump (its animation events move it while it does not attack).
    static void Play(float seconds, GameObject[] walkers)
    {
        // Rounded to whole 0.1 s frames: 2.5 s gives 25 frames.
        for (int frame = 0; frame < System.Math.Round(seconds * 10); frame++)
        {
            Engine.Run(0.1f);
            // A slime's jump is driven by hand: JumpSpeedDown while its animator's IsAttack is
            // set, otherwise JumpSpeedUp.
            foreach (var slime in walkers.Where(w => w != null && w.GetComponent<Enemy_Slime>() != null))
                slime.SendMessage(slime.GetComponent<Animator>().GetBool("IsAttack") ? "JumpSpeedDown" : "JumpSpeedUp");
        }
    }

    // Animation events, sent where the Animator is (a pigman's is on its model, with Zpig_anim).
    static void Attack(GameObject walker, string name)
    {
        // An empty name sends nothing. A pigman's events go to the model that holds its animator,
        // so Zpig_anim hands them to the pig.
        if (name != "") (walker.GetComponent<Enemy_Zombiepig>()?._animator.gameObject ?? walker).SendMessage(name);
    }

    // A monster prefab: the body, its script (speed 1, damage 2, sounds), the RayOrigin it looks from, its parts.
    static GameObject Mob(string kind)
    {
        // Every monster starts with 30 health. Only the zombie comes from Level.Zombie; every
        // other kind comes from Level.Monster.
        var go = kind == "Zombie" ? Level.Zombie(30) : Level.Monster(kind, 30).gameObject;
        var body = go.GetComponent<Enemy>();
        (body.IsPigLin, body.IsZombiePig) = (kind.StartsWith("Pig"), kind == "Zombiepig");
        var eye = Level.Child(go, "RayOrigin", new Vector3(0, 0.5f, 0)).transform;
        var sound = Level.Clips(kind + "/attack");
        // A zombie body already has Enemy_Zombie. Every other kind gets the type named "Enemy_" +
        // kind from the assembly that holds Enemy.
        var script = go.GetComponent<Enemy_Zombie>() ?? (MonoBehaviour)go.AddComponent(typeof(Enemy).Assembly.GetType("Enemy_" + kind));
        foreach (var field in script.GetType().GetFields())
        {
            // Fields are matched by name, spelling variants included. Any other name gives null
            // and keeps its default.
            object value = field.Name switch
            {
                "MoveSpeed" or "WalkSpeed" => 1f, "RunSpeed" => 3f, "Damage" => 2, "IsFireAttack" => true,
                "RayOrigin" or "RayOringin" or "ShootPoint" or "PiglinPoint" or "FirePoint" or "FireTransform" => eye,
                "AttackSound" or "AttackSoud" or "clips" => sound, "Arrow" => Arrow(sound), "bullet" or "FireBall" => FireBall(),
                "CrossBow" => Parts(go, "CrossBow", 2), "BodyPartRotate" => Parts(go, "Rod", 3).Select(rod => rod.transform).ToArray(),
                "skinned" or "Mrenderer" => body.Skinmeshrenderer[0], "meshrender" => Level.Child<MeshRenderer>(go, "Bow"),
                "_animator" => Level.Child<Animator>(go, "Model"), "materials" => new[] { new Material(), new Material() },
                "PorkChop" => body.FallenStuff = new[] { Level.Drop(Stuff.Type.rawPorkChop), Level.Drop(Stuff.Type.PorkChop) },
                "SwordAttack" => Shot<Sweep_WItherSkeleton>("WitherSweep", 1.5f).gameObject,
                "FloatMinHeight" => 6f, "FloatMaxHeight" => 7f, "FloatSpeed" => 0.2f, "RandomWalkSpeed" => 0.1f, _ => null,
            };
            // ChangeType turns the numbers into the field's own type, for example Damage 2 into a
            // float field.
            if (value != null) field.SetValue(script, System.Convert.ChangeType(value, field.FieldType));
        }
        // Links the model's event receiver back to the pig.
        if (script is Enemy_Zombiepig pig) pig._animator.gameObject.AddComponent<Zpig_anim>().pig = pig;
        if (script is Enemy_Enderman ender)
        {
            // A trigger three units long whose centre sits two units off the enderman, so a pea
            // coming near it is noticed.
            var judge = Trigger<Enderman_JudgeBullet>(Level.Child(go, "Judge"), new Vector3(3, 2, 1), new Vector3(2, 1, 0));
            (judge.enderman, judge.Portal) = (ender, Level.Clips("portal"));
        }
        if (script is Enemy_Creeper creeper)
        {
            // A trigger 4.6 wide and deep around the creeper. It does 10 damage, brings the "Fire
            // 1" prefab, and stays inactive until EnableBox.
            var blast = Trigger<BoomBox>(creeper.BoomBox = Level.Child(go, "BoomBox"), new Vector3(4.6f, 2, 4.6f), new Vector3(0, 0.5f, 0));
            (blast.Damage, blast.FirePref) = (10, Resources.Load<GameObject>("Fire 1"));
            creeper.BoomBox.SetActive(false);
        }
        return go;
    }

    /// <summary>
    /// Child objects named name0, name1 … up to count − 1.
    /// </summary>
    static GameObject[] Parts(GameObject go, string name, int count) => Enumerable.Range(0, count).Select(i => Level.Child(go, name + i)).ToArray();

    static T Trigger<T>(GameObject go, Vector3 size, Vector3 center = default) where T : Component
    {
        // A box collider set as a trigger goes on before the component.
        Level.Box(go, size, center, true);
        return go.AddComponent<T>();
    }

    // An arrow, fireball, sword swing or pea.
    static T Shot<T>(string name, float size) where T : Component => Trigger<T>(Engine.Prefab(name).AddComponent<Rigidbody>().gameObject, Vector3.one * size);

    static GameObject Arrow(AudioClip[] hit)
    {
        // The arrow flies at 15, does 2 damage and plays the monster's attack clips when it hits.
        var arrow = Shot<Arrow>("Arrow", 0.3f);
        (arrow.Movespeed, arrow.Damage, arrow.AttackSound, arrow.Bow) = (15, 2, hit, Level.Clips("bow", 1)[0]);
        return arrow.gameObject;
    }

    // A ghast's fireball bursts into the project's explosion (TNTBoom).
    static GameObject FireBall()
    {
        var ball = Shot<FireBall>("FireBall", 0.5f);
        (ball.Fire, ball.Explode, ball.HitPartical, ball.BoomBOX) = (Level.Clips("fire", 1)[0], Level.Clips("explode"), Resources.Load<GameObject>("HitPartical"), Resources.Load<GameObject>("TNTBoom"));
        return ball.gameObject;
    }
}

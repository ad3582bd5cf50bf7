/*
 * Checks how the game's shots, blasts and attacks hurt blocks, plants, monsters and Steve, and how
 * those shots remove themselves. Each test builds a level and wires prefabs by hand from the
 * shared Level and Engine helpers. It places instances at x/z spots chosen so that each shot meets
 * only its intended target. Simulated time then advances with Engine.Step or Engine.Run, and the
 * test asserts health, tags and whether objects were destroyed. The expected health values come
 * from damage numbers set on the prefabs, so a change to one of those numbers changes the asserted
 * values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShotTests : GameTest
{
    // An instance of a prefab (or of its component), put where its shooter puts it.
    static T Put<T>(T prefab, float x, float z, float y = 5) where T : Object
    {
        (prefab as GameObject ?? (prefab as Component).gameObject).transform.position = new Vector3(x, y, z);
        // The position is set on the prefab itself, and the clone copies it. The prefab keeps that
        // position until the next Put, so one prefab can be put in several places one after
        // another. A prefab that is neither a GameObject nor a Component makes the cast above null
        // and throws NullReferenceException.
        return Object.Instantiate(prefab);
    }

    /// <summary>
    /// A monster prefab with the given health, 20 by default, placed at the default height y = 5.
    /// </summary>
    static Enemy Mob(float x, float z, int health = 20) => Put(Level.Monster("Husk", health), x, z);

    /// <summary>
    /// Level.Plant returns a GameObject, so the Plants component is fetched and Put clones it
    /// together with its object.
    /// </summary>
    static Plants Plant(float x, float z, int health = 10) => Put(Level.Plant("Oak", health).GetComponent<Plants>(), x, z);

    // A shot prefab: a trigger box with a Rigidbody and the shot's script.
    static T Shot<T>(float size = 0.5f) where T : Component
    {
        // The prefab is named after the script type, so objects can be told apart by name.
        var shot = Engine.Prefab(typeof(T).Name);
        shot.AddComponent<Rigidbody>();
        // The box is 'size' on each side and sits at the default centre.
        Level.Box(shot, Vector3.one * size, default, true);
        // The script is added last, after the Rigidbody and the box it works with.
        return shot.AddComponent<T>();
    }

    /// <summary>
    /// Asks for one clip under the name and returns it.
    /// </summary>
    static AudioClip Clip(string name) => Level.Clips(name, 1)[0];

    /// <summary>
    /// The 'as' cast gives null when nothing at the path loads as a GameObject.
    /// </summary>
    static GameObject Load(string path) => Resources.Load(path) as GameObject;

    // Steve holds the item in hotbar slot 0.
    static ItemInformation Hold(Level level, Stuff.Type item) =>
        level.hand.slots[0].iteminfo = new ItemInformation { ItemID = (int)item, ItemAmount = 1, ItemDurable = 64, ItemMaxDurable = 64 };

    // A ghast's fireball flying toward the house (+x); it blows up as TNT does.
    static FireBall Fireball()
    {
        // Sounds, hit particles and the TNTBoom blast object are wired on the next line so the
        // fireball can blow up like TNT.
        var ball = Shot<FireBall>();
        (ball.Fire, ball.Explode, ball.HitPartical, ball.BoomBOX) = (Clip("fireball"), Level.Clips("explode"), Load("HitPartical"), Load("TNTBoom"));
        ball.TargetPos = Vector3.right;
        return ball;
    }

    // A block cracks as it is hurt and lights up while aimed at; TNT lit by flint, fire, a blaze fireball or a
    // blast jumps and drops its tag; its Boom hurts around it for a moment, lights the next TNT, shakes the camera; a
    // plant burns down.
    [Fact]
    public void Blocks_crack_TNT_is_lit_four_ways_and_blows_up_and_plants_burn_down()
    {
        // The TNT, monster and plants below are spaced so the one blast at (12, 8) reaches husk,
        // neighbour, byBlast and Steve but not the TNT further away.
        var level = Level.Build();
        // Steve stands near byFlint at (12, 8) so that he can aim at it, light it and be caught in
        // its blast.
        level.steve.transform.position = new Vector3(12, 5, 6.7f);
        var tnt = Load("TNT").GetComponent<TNT>();
        // All four clones come from one prefab; each keeps the position Put gave the prefab just
        // before it was cloned.
        TNT byFlint = Put(tnt, 12, 8), byBlast = Put(tnt, 14, 8), byFire = Put(tnt, 20, 16), byFireball = Put(tnt, 20, 12);
        Enemy husk = Mob(10, 8);
        Plants neighbour = Plant(12, 10), burning = Plant(16, 12, 9);
        // 0.6 s lets every object start and lets Steve's aim settle on byFlint.
        Engine.Run(0.6f);

        // Only the block being aimed at is brightened to 1.3; byFire, which is not aimed at, stays
        // white.
        Assert.Equal(new Color(1.3f, 1.3f, 1.3f), byFlint.GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.white, byFire.GetComponent<MeshRenderer>().material.color);
        // One point of damage should show the first crack stage on a BlockBreak child on the next
        // frame.
        byFlint.GetComponent<Plants>().Hurt(1);
        Engine.Step();
        Assert.Equal("destroy_stage_1", byFlint.transform.Find("BlockBreak(Clone)").GetComponent<SpriteRenderer>().sprite.name);

        // A step is needed before the click so the hand sees the new item.
        var flint = Hold(level, Stuff.Type.ignite_stone);
        Engine.Step();
        Input.SetMouseButton(1, true);
        Engine.Step();
        Input.SetMouseButton(1, false);
        var fuse = byFlint.GetComponent<Animator>();
        // Lighting leaves the block untagged and invincible, starts its fuse animation, makes it
        // jump at 5 upward and uses one durability point (64 to 63).
        Assert.Equal(("Untagged", true, true, true, 5f, 63), (byFlint.tag, byFlint.GetComponent<Plants>().Invincible, fuse.enabled, fuse.GetBool("Boom"), byFlint.body.velocity.y, flint.ItemDurable));

        // Boom is sent directly rather than waiting for the fuse animation to reach it.
        byFlint.gameObject.SendMessage("Boom");
        Engine.Step();
        // A destroyed Unity object compares equal to null.
        Assert.True(byFlint == null && level.camera.GetComponent<Animator>().GetBool("IsShake"));
        // byBlast lies 2 units in +x from the blast, so it is lit and pushed in +x.
        Assert.True(byBlast.CompareTag("Untagged") && byBlast.body.velocity.x > 0);
        // From full health the blast takes husk from 20 to 14 and neighbour from 10 to 3, and
        // leaves Steve at 15.
        Assert.Equal((14, 3, 15), (husk.Health, neighbour.Health, level.steve.Health));
        Engine.Run(0.2f); // the blast lasts a moment: a monster coming after is unhurt
        var late = Mob(12, 8);
        Engine.Step();
        // By 0.2 s later the FireBallBoom blast is gone, so the monster put on the blast spot
        // keeps all 20 health.
        Assert.True(Object.FindObjectsOfType<FireBallBoom>().Length == 0 && late.Health == 20);

        // The fire is put on byFire's own spot at (20, 16).
        Put(Load("Fire 1"), 20, 16);
        // The blaze fireball flies in +x along z = 12, past the burning plant at (16, 12) and
        // toward byFireball at (20, 12).
        Put(Fireball(), 9, 12, 5.5f).IsBlazeFireBall = true;
        Engine.Run(0.8f);
        // By now fire has lit byFire and taken the burning plant from 9 to 7.
        Assert.Equal(("Untagged", 7), (byFire.tag, burning.Health));
        Engine.Run(0.4f);
        Assert.Equal("Untagged", byFireball.tag);
        Engine.Run(5);
        // Five more seconds of fire destroy the burning plant completely.
        Assert.True(burning == null);
    }

    // Plants' shots: peas (fire peas through fire: 1.5x unless fire-proof), BulletM, the flame, AttackBoxForSb,
    // the lobbed burning pumpkin and the Gaster Blaster's light hurt monsters and go; fire burns and removes drops.
    [Fact]
    public void Plant_shots_hurt_monsters_and_go_and_fire_burns()
    {
        var level = Level.Build();
        // The pea is given a renderer and a hidden Fire child, which shows once the pea has passed
        // through fire.
        var pea = Shot<Bullet>();
        pea.gameObject.AddComponent<MeshRenderer>();
        pea.fire = Level.Child(pea.gameObject, "Fire");
        pea.fire.SetActive(false);
        (pea.BulletSpeed, pea.Damage, pea.HitSound, pea.FirSound) = (10, 4, Level.Clips("pea/hit"), Level.Clips("pea/fire"));
        var melon = Shot<BulletM>();
        (melon.BulletSpeed, melon.Damage, melon.DisTime, melon.HitSound) = (10, 3, 2, Level.Clips("melon"));
        var flame = Shot<Fire>(1);
        (flame.Damage, flame.DisTime, flame.FireSound, flame.FireStart) = (2, 0.5f, Clip("flame"), Level.Clips("flame"));
        var pumpkin = Shot<Bullet_Pumpkin>();
        (pumpkin.Damage, pumpkin.Height, pumpkin.Lerpe, pumpkin.clips, pumpkin.HitPartical) = (5, 9, 1, Level.Clips("pumpkin", 4), Load("HitPartical"));

        // Each monster sits alone in its own z lane at x = 14, except burning, which shares (22,
        // 8) with a plant, a bone drop and a fire.
        Enemy plain = Mob(14, 8), fired = Mob(14, 10), fireProof = Mob(14, 12), melonHit = Mob(14, 14), lobbed = Mob(14, 16), burning = Mob(22, 8);
        fireProof.AntiFire = true;
        pumpkin.TarEnemy = lobbed;
        var plant = Plant(22, 8);
        var drop = Put(Level.Drop(Stuff.Type.bone), 22, 8, 5.2f);
        // The fires at (18, 10) and (18, 12) lie between the peas at x = 19.5 and the monsters at
        // x = 14, so those two peas pass through fire. The fire at (22, 8) is behind the plain
        // pea.
        foreach (var (x, z) in new[] { (22, 8), (18, 10), (18, 12) }) Put(Load("Fire 1"), x, z);
        // Damage traces: plain 20 − 4 = 16; fired 20 − 6 (1.5 × 4) − 1 more from the
        // AttackBoxForSb at its spot = 13; fireProof 20 − 4 = 16, because a fire-proof monster
        // gets no bonus.
        Bullet plainPea = Put(pea, 19.5f, 8, 5.5f), firePea = Put(pea, 19.5f, 10, 5.5f), proofPea = Put(pea, 19.5f, 12, 5.5f);
        // The melon hit 3 and the flame's 2 at (16, 14) both reach melonHit, 20 − 5 = 15. The
        // pumpkin's 5 takes lobbed to 15.
        Component[] shots = { plainPea, firePea, proofPea, Put(melon, 19.5f, 14, 5.5f), Put(flame, 16, 14), Put(pumpkin, 19.5f, 16, 5.5f) };
        Put(Shot<AttackBoxForSb>(1), 14, 10);
        Engine.Step();
        // After one frame the fire has removed the drop and set burning on fire for 1 damage, 20
        // to 19.
        Assert.True(drop == null && burning.IsOnFire && burning.Health == 19);

        Engine.Run(0.3f);
        // The pumpkin is lobbed with Height 9, so 0.3 s in it is well above its start height of
        // 5.5.
        Assert.True(shots[5].transform.position.y > 6.8f);
        // The fire-proof pea also shows its fire; only its damage to a fire-proof monster differs.
        Assert.Equal((false, true, true), (plainPea.IsFire, firePea.IsFire, proofPea.fire.activeSelf));
        Engine.Run(0.9f);
        // After 1.2 s in all, every shot has hit or timed out and destroyed itself.
        Assert.All(shots, shot => Assert.True(shot == null));
        Assert.Equal((16, 13, 16, 15, 15), (plain.Health, fired.Health, fireProof.Health, melonHit.Health, lobbed.Health));
        Assert.True(lobbed.IsOnFire && plant.Health == 9);

        // The Gaster Blaster's beam is a 40-long trigger child that stays inactive until Shoot.
        var blaster = Engine.Prefab("GasterBluster").AddComponent<GasterBluster>();
        (blaster.Ready, blaster.ShootSound, blaster.Fire) = (Clip("gb"), Clip("gbshoot"), Level.Child(blaster.gameObject, "Light"));
        Level.Box(blaster.Fire, new Vector3(40, 1, 1), default, true);
        blaster.Fire.AddComponent<GB_Light>();
        blaster.Fire.SetActive(false);
        // Placed at (20, 12), its beam reaches fireProof at (14, 12).
        var gb = Put(blaster, 20, 12);
        Engine.Step();
        gb.gameObject.SendMessage("Shoot");
        Engine.Step();
        // The beam takes fireProof from 16 to 9.
        Assert.Equal(9, fireProof.Health);
        Engine.Run(3.7f);
        // About 3.7 s after shooting, the blaster has removed itself.
        Assert.True(gb == null);
    }

    // Monsters' shots: arrows hurt the plant or Steve they meet, Steve's arrow a monster; a ghast's fireball
    // blows up on a plant, sparing obsidian; the sword sends a fireball and a wither skull back onto the ghast.
    [Fact]
    public void Monster_shots_hurt_plants_and_Steve_and_the_sword_sends_fireballs_back()
    {
        var level = Level.Build();
        var arrow = Shot<Arrow>();
        (arrow.Movespeed, arrow.Damage, arrow.AttackSound, arrow.Bow) = (10, 3, Level.Clips("arrow"), Clip("bow"));
        var skull = Shot<WitherBullet>();
        (skull.type, skull.Shoot, skull.Explode, skull.HitPartical) = (WitherBullet.Type.blue, Clip("wither"), Level.Clips("explode"), Load("HitPartical"));
        (skull.TargetPos, skull.BoomBOX) = (Vector3.right, Engine.Prefab("WitherBoom"));
        // The skull's blast object carries a 3-unit trigger Cube whose FireBallBoom is marked as a
        // wither attack.
        var cube = Level.Child(skull.BoomBOX, "Cube");
        cube.AddComponent<Rigidbody>();
        Level.Box(cube, Vector3.one * 3, default, true);
        cube.AddComponent<FireBallBoom>().WitherAttack = true;

        // The ghast has 50 health so that two reflected shots can be counted on it.
        Enemy walker = Mob(10, 8), ghast = Mob(12, 12, 50);
        ghast.IsGhast = true;
        Plants target = Plant(14, 8), oak = Plant(14, 16), obsidian = Plant(16, 16);
        // AntiBoom makes the obsidian plant ignore the fireball's blast.
        obsidian.AntiBoom = true;
        // The player's arrow prefab is turned to fly in −x before it is cloned.
        level.hand._PlayerArrow.transform.forward = -Vector3.right;
        // The monster arrow from (8, 8) hits the target plant at (14, 8), 10 − 3 = 7. The player's
        // arrow from (19, 8) passes that plant and hits the walker, 20 to 5. The fireball along z
        // = 16 blows up on the oak, 10 to 3.
        Object[] shots = { Put(arrow, 8, 8, 5.5f), Put(level.hand._PlayerArrow, 19, 8, 5.5f), Put(Fireball(), 8, 16, 5.5f) };
        // The sword must be in hand before the right click below sends shots back.
        Hold(level, Stuff.Type.iron_sword);
        Engine.Run(1);
        Assert.All(shots, shot => Assert.True(shot == null));
        Assert.Equal((5, 7, 3, 10), (walker.Health, target.Health, oak.Health, obsidian.Health));

        // Both shots start close to Steve, so 0.3 s of right click with the sword is enough to
        // send them back.
        Object[] back = { Put(Fireball(), 17.5f, 12, 5.5f), Put(skull, 17.8f, 12, 5.5f) };
        Input.SetMouseButton(1, true);
        Engine.Run(0.3f);
        Input.SetMouseButton(1, false);
        Engine.Run(1);
        Assert.All(back, shot => Assert.True(shot == null));
        // The returned fireball and skull take the ghast from 50 to 10, and Steve is unhurt.
        Assert.Equal((10, 20), (ghast.Health, level.steve.Health));
        Put(arrow, 18.5f, 12, 5.5f);
        Engine.Run(0.2f);
        // A monster arrow that is not sent back hurts Steve, 20 − 3 = 17, which shows that the 20
        // above came from the sword.
        Assert.Equal(17, level.steve.Health);
    }

    // BigSgroom shoots its spores at a monster within 8 in front by night or in the Nether, and sleeps by day.
    [Fact]
    public void BigSgroom_shoots_by_night_or_in_the_Nether_and_sleeps_by_day()
    {
        Level.Build();
        var prefab = Level.Plant("BigSgroom", 20);
        prefab.AddComponent<Animator>();
        var shroom = prefab.AddComponent<BigSgroom>();
        (shroom.Firepoint, shroom.Z, shroom.audioClips) = (Level.Child(prefab, "Firepoint", new Vector3(-0.6f, 0.5f, 0)), Level.Child(prefab, "Z"), Level.Clips("shroom"));
        // A size of 8 and a centre of −4 in x make the spore box reach 8 units in −x from the
        // shroom. From x = 22 it covers x = 14 to 22.
        var spores = Shot<BigShroomBox>(1).GetComponent<BoxCollider>();
        (spores.size, spores.center, shroom.Bullet) = (new Vector3(8, 1, 1), new Vector3(-4, 0, 0), spores.gameObject);
        // The monster at x = 12 is just outside that reach.
        var far = Mob(12, 12);
        var plant = Put(shroom, 22, 12);
        var (anim, z) = (plant.GetComponent<Animator>(), plant.transform.Find("Z").gameObject);
        Engine.Step();
        // With only the far monster present, nothing is in range, so the shroom does not shoot.
        Assert.False(anim.GetBool("Shoot"));
        SunManager.Instance.IsDay = true;
        var near = Mob(14, 12);
        Engine.Step();
        // By day the shroom sleeps: it does not shoot even at the near monster, and its Z child
        // shows.
        Assert.Equal((false, true), (anim.GetBool("Shoot"), z.activeSelf));
        SunManager.Instance.IsDay = false;
        Engine.Step();
        Assert.Equal((true, false), (anim.GetBool("Shoot"), z.activeSelf));
        // Shoot releases the spores, which hit only the monster in the box, 20 to 16.
        plant.gameObject.SendMessage("Shoot");
        Engine.Step();
        Assert.Equal((20, 16), (far.Health, near.Health));

        // Build index 12 is used as the Nether level, where the shroom shoots by day too.
        Level.Build(12, "Level12");
        SunManager.Instance.IsDay = true;
        Mob(14, 12);
        anim = Put(shroom, 22, 12).GetComponent<Animator>();
        Engine.Run(0.1f);
        Assert.True(anim.GetBool("Shoot"));
    }

    // Bosses' attacks: the giant's strike and dash, the chainsaw man and the wither's light hurt plants, monsters
    // and Steve but not their boss, and go; fire on the Guide brings the MealWall, which hurts Steve once past him.
    [Fact]
    public void Boss_attacks_hurt_all_but_their_boss_and_go()
    {
        var level = Level.Build();
        var giant = Level.Monster("GiantZombie", 1000);
        giant.IsBoss = true;
        giant.gameObject.AddComponent<Enemy_GiantZombie>();
        // The strike is a child 2 units in +x of the giant. Self tells it which object is its own
        // boss so that it does not hurt that boss.
        var strike = Level.Child(giant.gameObject, "AtkNormal", new Vector3(2, 0, 0));
        Level.Box(strike, new Vector3(5, 3, 3), default, true);
        strike.AddComponent<AtKnORM>().Self = giant.gameObject;
        strike.SetActive(false);
        var dash = Shot<Attack_Dash>(2);
        (dash.Speed, dash.audioc) = (10, Clip("dash"));
        var saw = Shot<ChainSawMan>(1);
        saw.audioClips = Level.Clips("chainsaw");
        var sawDash = saw.gameObject.AddComponent<Attack_Dash>();
        (sawDash.IsOther, sawDash.Speed, sawDash.audioc) = (true, 4, dash.audioc);

        // The giant is at (6, 12); the crushed plant and the mob are within the strike's reach in
        // +x.
        var boss = Put(giant, 6, 12);
        Plants crushed = Plant(8, 12), runOver = Plant(16, 12), sawn = Plant(22, 16, 30);
        Enemy mob = Mob(10, 12, 500), cut = Mob(24, 16, 30);
        Engine.Step();
        // The strike field refers to the prefab's child, so the clone's own child is looked up.
        strike = boss.transform.Find("AtkNormal").gameObject;
        strike.SetActive(true);
        Engine.Step();
        // The strike destroys the plant and takes 5 from the mob, 500 to 495.
        Assert.True(crushed == null && mob.Health == 495);
        Engine.Run(0.2f);
        // The strike turns itself off again within 0.2 s.
        Assert.False(strike.activeSelf);

        // The dash runs along z = 12 from the boss over runOver at (16, 12). The chainsaw man
        // works on sawn and cut at z = 16.
        Component[] shots = { Put(dash, 6, 12), Put(saw, 20, 16) };
        Engine.Run(2.7f);
        Assert.All(shots, shot => Assert.True(shot == null && runOver == null));
        // The dash leaves the boss at 1000 and takes the mob from 495 to 95. The chainsaw takes 10
        // from sawn (30 to 20) and 5 from cut (30 to 25).
        Assert.Equal((1000, 95, 11, 20, 25), (boss.Health, mob.Health, level.steve.Health, sawn.Health, cut.Health));
        // The chainsaw man plays its second clip as a one-shot.
        Assert.Contains(saw.audioClips[1], SoundManager.Instance.audioSource.oneShots);

        var lit = Plant(16, 12);
        var light = Shot<HighEnergyLights>(1);
        // The wither's light is stretched to 40 in x so that it covers the whole z = 12 lane.
        light.GetComponent<BoxCollider>().size = new Vector3(40, 2, 1);
        var beam = Put(light, 14, 12).gameObject;
        Engine.Step();
        Assert.True(lit == null);
        // The light takes 500 from the mob (95 to −405) and 7 from Steve (11 to 4), and again
        // spares the boss.
        Assert.Equal((1000, -405, 4), (boss.Health, mob.Health, level.steve.Health));
        // SetF turns the beam's object off at once, with no step needed.
        beam.SendMessage("SetF");
        Assert.False(beam.activeSelf);

        // The camera-shift button, the Sky with its LightManager and the MealWall are the scene
        // parts the Guide acts on.
        var shift = new GameObject("CameraShift");
        shift.AddComponent<Image>();
        shift.AddComponent<CameraShiftButton>().text = Level.Child<Text>(shift, "Label");
        var sky = new GameObject("Sky");
        Level.Child(sky, "SunLight");
        sky.AddComponent<LightManager>();
        var wall = Engine.Prefab("MealWall").AddComponent<MealWall>();
        (wall.speed, wall.clip) = (20, Clip("wall"));
        var guide = Shot<Guide>(1);
        guide.wall = wall.gameObject;
        var sign = Put(guide, 8, 16);
        // The fire is put on the Guide's own spot.
        Put(Load("Fire 1"), 8, 16);
        Engine.Run(0.1f);
        // Within 0.1 s the burnt Guide is gone, the sky is turned off and the camera's field of
        // view is set to 42.
        Assert.True(sign == null && !sky.activeSelf && level.camera.fieldOfView == 42);
        Engine.Run(1.6f);
        // The MealWall moves at 20 and hurts Steve once it has passed him.
        Assert.True(level.steve.Health < 4);
    }
}

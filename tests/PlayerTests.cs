/*
 * Tests Player_Steve in a level made fresh by Level.Build for each test. Give fills a hand slot
 * and returns the same ItemInformation, so amounts and durability can be watched in place. Hold
 * presses the right mouse button for a span, then steps once more so the release is handled. HUD
 * scripts are built inactive by Hud, given their sprites and parts, and only then activated.
 * Expected health and durability values count the swings, shots, bites and ticks that fit into
 * each held or run span.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// Steve's items, his health and armour, the camera. Steve stands at (20, 5, 12) facing +z, so the
// grid cell in front of him is (20, 14); the right mouse button uses the held item.
public class PlayerTests : GameTest
{
    readonly Level level;
    Player_Steve steve => level.steve;

    public PlayerTests() => level = Level.Build();

    /// <summary>
    /// ItemMaxDurable is set to the same value, so each item starts whole.
    /// </summary>
    ItemInformation Give(int slot, Stuff.Type type, int amount = 1, int durable = 1) =>
        level.hand.slots[slot].iteminfo = new ItemInformation { ItemID = (int)type, ItemAmount = amount, ItemDurable = durable, ItemMaxDurable = durable };

    static void Hold(float seconds)
    {
        Input.SetMouseButton(1, true);
        Engine.Run(seconds);
        Input.SetMouseButton(1, false);
        Engine.Step();
    }

    /// <summary>
    /// The prefab itself is moved before Instantiate so the copy starts at (x, 5, z); a prefab
    /// passed in is left at that spot too.
    /// </summary>
    static Enemy Mob(float x, float z, Enemy prefab = null)
    {
        prefab = prefab ?? Level.Monster("Mob", 100);
        prefab.transform.position = new Vector3(x, 5, z);
        return Object.Instantiate(prefab);
    }

    // A HUD image with its script, woken once its inspector fields are set.
    static T Hud<T>(string name) where T : Component
    {
        var go = Level.Inactive(name);
        go.AddComponent<Image>();
        return go.AddComponent<T>();
    }

    static string[] Sprites(Image[] images) => Array.ConvertAll(images, i => i.sprite.name);

    static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.05f, actual.ToString());

    [Fact]
    public void The_hotbar_choice_is_held_and_swords_swing_with_their_damage_and_cooldown()
    {
        Give(0, Stuff.Type.iron_sword);
        Give(2, Stuff.Type.final_sword);
        var mob = Mob(20, 13.2f);
        // After 0.04 s the hand shows the selected slot 0 as ItemID 13, with that item's model
        // active and item 0's off.
        Engine.Run(0.04f);
        Assert.Equal(13, level.hand.ItemID);
        Assert.True(level.hand.items[13].activeSelf);
        Assert.False(level.hand.items[0].activeSelf);
        InputCenter.instance.Left();
        Engine.Step();
        Assert.Equal(0, SelectSquare.Instance.SelectCount);

        Hold(1); // the iron sword: 6 every 0.8 s
        // Only one 6 damage hit lands in the first second, taking the mob from 100 to 94.
        Assert.Equal(94, mob.Health);
        InputCenter.instance.Set2();
        Hold(0.5f); // the diamond sword: 13 every 0.2 s
        Assert.Equal(14, level.hand.ItemID);
        // Three 13 damage hits in half a second take it from 94 to 55.
        Assert.Equal(94 - 3 * 13, mob.Health);
        Engine.Run(8.9f); // held from about 10.5 s it still hits on each swing
        mob.Health = 100;
        Hold(1);
        Assert.Equal(100 - 5 * 13, mob.Health);
        steve.PowerPotion();
        Hold(0.1f);
        // With the attack multiplier at 2, one doubled hit of 26 in 0.1 s takes 35 down to 9.
        Assert.Equal(35 - 26, mob.Health);
    }

    [Fact]
    public void The_bow_draws_only_with_arrows_and_each_shot_spends_an_arrow_and_durability()
    {
        Give(0, Stuff.Type.bow, durable: 50);
        var crossbow = Give(1, Stuff.Type.crossbow, durable: 30);
        var mob = Mob(20, 16);
        Input.SetMouseButton(1, true);
        Engine.Run(0.1f);
        // With no arrow anywhere in the hand, holding the button neither draws nor plays the
        // shooting animation.
        Assert.False(steve.IsShoot);
        Assert.False(steve._anim.GetBool("IsRShoot"));

        var arrows = Give(5, Stuff.Type.arrow, amount: 3);
        InputCenter.instance.Set1();
        Engine.Run(0.1f);
        // Set1 selects slot 1's crossbow; with arrows in slot 5 it draws, and Steve slows from 5.5
        // to 2 while drawing.
        Assert.True(steve.IsShoot);
        Assert.True(steve._anim.GetBool("IsRShoot"));
        Assert.Equal(2, steve.MoveSpeed);
        // Shoott is the animation event for the shot: it spends one crossbow durability and one
        // arrow, and within 0.4 s the arrow reaches the mob 4 units ahead.
        steve.gameObject.SendMessage("Shoott"); // the arrow hits for 15
        Assert.Equal(29, crossbow.ItemDurable);
        Assert.Equal(2, arrows.ItemAmount);
        Engine.Run(0.4f);
        Assert.Equal(85, mob.Health);

        Input.SetMouseButton(1, false);
        Engine.Step();
        Assert.False(steve.IsShoot);
        Assert.Equal(5.5f, steve.MoveSpeed);
    }

    [Fact]
    public void Flint_lights_a_free_cell_and_TNT_is_placed_on_one_and_lit_by_flint()
    {
        var flint = Give(0, Stuff.Type.ignite_stone, durable: 64);
        var tnt = Give(1, Stuff.Type.TNT, amount: 2);
        var mob = Mob(20, 14);
        // The mob stands in the cell in front, (20, 14). Lighting it costs one flint durability
        // and sets it on fire, and one fire tick takes 1 health.
        Hold(1.1f);
        Assert.Equal(63, flint.ItemDurable);
        Assert.True(mob.IsOnFire);
        Assert.Equal(99, mob.Health);

        // From (16, 5, 12) the cell in front is (16, 14), which is free, so one of the two TNT is
        // placed there at y 5.
        steve.transform.position = new Vector3(16, 5, 12);
        InputCenter.instance.Set1();
        Hold(1.1f);
        Assert.Equal(1, tnt.ItemAmount);
        var block = GameObject.FindGameObjectWithTag("Block");
        Assert.Equal(new Vector3(16, 5, 14), block.transform.position);

        InputCenter.instance.Set0();
        // Flint on the TNT's cell lights it: a second durability is spent, and the block loses its
        // Block tag and becomes invincible.
        Hold(0.6f);
        Assert.Equal(62, flint.ItemDurable);
        Assert.Equal("Untagged", block.tag);
        Assert.True(block.GetComponent<Plants>().Invincible);
    }

    [Fact]
    public void Food_is_eaten_in_1_4_seconds_and_heals_and_the_potions_work()
    {
        var pork = Give(0, Stuff.Type.PorkChop, amount: 2);
        Give(1, Stuff.Type.yaoshui_power);
        Give(2, Stuff.Type.yaoshui_anti);
        steve.Health = 17;
        Hold(1.3f); // let go too soon
        Assert.Equal(2, pork.ItemAmount);
        Hold(1.5f);
        Assert.Equal(1, pork.ItemAmount);
        // Eating does not heal at once; healing comes at 1 every 0.2 s, so 0.7 s brings 17 up to
        // the cap of 20.
        Assert.Equal(17, steve.Health);
        Engine.Run(0.7f); // 1 every 0.2 s, up to 20
        Assert.Equal(20, steve.Health);

        InputCenter.instance.Set1();
        Hold(1.5f);
        // Drinking the power potion sets the attack multiplier to 2 and empties slot 1.
        Assert.Equal(2, steve.ATKMultiplier);
        Assert.Equal(0, level.hand.slots[1].iteminfo.ItemID);
        InputCenter.instance.Set2();
        Hold(1.5f);
        // After the anti potion, fire damage takes nothing over 0.7 s.
        steve.GotFireDam();
        Engine.Run(0.7f);
        Assert.Equal(20, steve.Health);
    }

    [Fact]
    public void The_gold_pickaxe_and_bare_hands_hit_what_is_in_front_angering_piglins_and_pigmen_and_hands_break_blocks()
    {
        var pickaxe = Give(1, Stuff.Type.golden_axe, durable: 32);
        var piglin = Mob(16, 13.2f);
        piglin.IsPigLin = true;
        var pigman = Mob(20, 13.2f);
        pigman.IsZombiePig = true;
        steve.transform.position = new Vector3(16, 5, 12);
        InputCenter.instance.Set1();
        // At (16, 5, 12) Steve faces the piglin; one axe hit of 13 fits into 1.7 s, costs one
        // durability and sets IsPigLinHated but not PlayerHated.
        Hold(1.7f); // 13 every 1.6 s
        Assert.Equal(87, piglin.Health);
        Assert.Equal(31, pickaxe.ItemDurable);
        Assert.True(level.manager.IsPigLinHated);
        Assert.False(level.manager.PlayerHated);

        steve.transform.position = new Vector3(20, 5, 12);
        InputCenter.instance.Set0();
        // Bare hands on the pigman take only 1 or 2 health, and that hit alone sets PlayerHated.
        Hold(0.9f);
        Assert.InRange(pigman.Health, 98, 99);
        Assert.True(level.manager.PlayerHated);

        Object.Destroy(pigman.gameObject);
        var tnt = Resources.Load<GameObject>("TNT"); // a block of 4 health; bare hands hit it for 2 every 0.3 s
        tnt.transform.position = new Vector3(20, 5, 13.3f);
        var block = Object.Instantiate(tnt);
        // 0.4 s fits one hit and the next 0.3 s one more; a further 0.3 s removes the block.
        Hold(0.4f);
        Assert.Equal(2, block.GetComponent<Plants>().Health);
        Hold(0.3f);
        Assert.Equal(0, block.GetComponent<Plants>().Health); // it stands at 0
        Hold(0.3f);
        Assert.True(block == null);
        Assert.IsType<System.IndexOutOfRangeException>(Assert.Single(Engine.Exceptions)); // BlockBreak's stage 15 in its last frame
        Engine.Exceptions.Clear();
    }

    [Fact]
    public void Hurt_heal_fire_and_wither_show_on_the_hearts_and_the_anti_potion_stops_them()
    {
        // The heart swaps between Normal and Hit and shakes through its Animator's IsShake
        // integer; the three inside images use Heart values 3 to 5, falling back to the manager's
        // Nullsprite.
        var heart = Hud<Heart>("Heart");
        var shake = heart.gameObject.AddComponent<Animator>();
        heart.Normal = Level.Art("Heart/Normal");
        heart.Hit = Level.Art("Heart/Hit");
        heart.gameObject.SetActive(true);
        var insides = new Image[3];
        for (int i = 0; i < 3; i++)
        {
            var inside = Hud<HeartInside>("HeartInside" + i);
            inside.heart = (HeartInside.Heart)(i + 3);
            inside.gameObject.SetActive(true);
            insides[i] = inside.GetComponent<Image>();
        }
        level.manager.transform.Find("Hearts").GetComponent<HeartManager>().Nullsprite = Level.Art("Heart/Empty");
        Engine.Step();

        // All 11 damage lands, 20 down to 9.
        steve.Hurt(11);
        Engine.Step();
        Assert.Equal(9, steve.Health);
        Assert.Equal(heart.Hit, heart.thisimage.sprite);
        Assert.Equal(1, shake.GetInteger("IsShake"));
        Assert.Equal(new[] { "Heart1", "Heart2", "Empty" }, Sprites(insides));
        Engine.Run(0.3f);
        Assert.Equal(heart.Normal, heart.thisimage.sprite);
        Assert.Equal(2, shake.GetInteger("IsShake"));
        // The hit taken while invincible is ignored, so only one 5 lands: 9 down to 4, with a new
        // shake.
        steve.IsInvincible = true;
        steve.Hurt(5);
        steve.IsInvincible = false;
        steve.Hurt(5);
        Engine.Run(0.3f);
        Assert.Equal(4, steve.Health);
        Assert.Equal(1, shake.GetInteger("IsShake"));

        // Healing past the maximum stops at 20 and also flashes the Hit sprite.
        steve.AddHealth(30);
        Engine.Step();
        Assert.Equal(20, steve.Health);
        Assert.Equal(heart.Hit, heart.thisimage.sprite);
        steve.GotFireDam();
        steve.GotWitherDam();
        // In 1.3 s fire ticks twice and wither once, leaving 17, and the first inside image
        // changes from Heart1 to Heart3.
        Engine.Run(1.3f); // fire 1 every 0.6 s, wither 1 every second
        Assert.Equal(20 - 2 - 1, steve.Health);
        Assert.Equal("Heart3", insides[0].sprite.name);
        steve.AntiPotion();
        steve.GotFireDam();
        steve.GotWitherDam();
        Engine.Run(1.3f);
        Assert.Equal(17, steve.Health);
        Assert.Equal("Heart1", insides[0].sprite.name);
    }

    ArmorSlot Wearing(ArmorSlot.ArmorType type, bool startWithArm = false)
    {
        // Each slot gets its type's art, a Black child holding a Bar image and an empty two-entry
        // DurableBar array, then wakes with or without starting armour.
        var slot = Hud<ArmorSlot>("ArmorSlot " + type);
        slot.GetComponent<Image>().sprite = Level.Art("Armor/" + type);
        Level.Child<Image>(Level.Child<Image>(slot.gameObject, "Black").gameObject, "Bar");
        slot.DurableBar = new GameObject[2];
        slot.Type = type;
        slot.StartWithArm = startWithArm;
        slot.gameObject.SetActive(true);
        return slot;
    }

    [Fact]
    public void Gold_armour_is_put_on_from_the_drag_taken_off_and_worn_out_and_shows_on_the_armour_bar()
    {
        var helmet = Wearing(ArmorSlot.ArmorType.Helmet, startWithArm: true);
        var chest = Wearing(ArmorSlot.ArmorType.Armor);
        var bars = new Image[2];
        for (int i = 0; i < 2; i++)
        {
            var bar = Hud<ArmValue>("ArmValue" + i);
            bar.heart = (ArmValue.Heart)(3 * i);
            (bar.Full, bar.Half, bar.Empty, bar.Null) = (Level.Art("Arm/Full"), Level.Art("Arm/Half"), Level.Art("Arm/Empty"), Level.Art("Arm/Null"));
            bar.gameObject.SetActive(true);
            bars[i] = bar.GetComponent<Image>();
        }
        var piglin = Level.Monster("PigLin", 10).gameObject.AddComponent<Enemy_PigLIn>();
        piglin.RayOrigin = Level.Child(piglin.gameObject, "RayOrigin", new Vector3(0.4f, 1, 0)).transform;
        // The PigLin monster gets an Enemy_PigLIn with its ray origin and is copied to (10, 5, 8);
        // from here on, piglin refers to the copy.
        piglin = Mob(10, 8, piglin.GetComponent<Enemy>()).GetComponent<Enemy_PigLIn>();
        Engine.Run(0.04f);
        // The starting helmet alone gives armour value 2, drawn on the two bars (Heart values 0
        // and 3) as Full and Empty.
        Assert.Equal(2, steve.ArmValue);
        Assert.True(level.hand.Armor[0].activeSelf);
        Assert.Equal("golden_helmet", helmet.GetComponent<Image>().sprite.name);
        Assert.True(piglin.PlayerWearGold);
        Assert.Equal(new[] { "Full", "Empty" }, Sprites(bars));

        // Hovering slot 3 and clicking picks the gold chest piece, ID 20, into the drag; clicking
        // the chest slot wears it, emptying the drag and raising the value by 5 to 7.
        level.hand.slots[3].iteminfo = Resources.Load<Stuff>("Item/golden_armor Variant").Iteminfo.ShallowClone();
        level.hand.slots[3].OnPointerEnter(new PointerEventData());
        Click();
        Assert.Equal(20, ItemDrag.Instance.iteminfo.ItemID);
        chest.OnButtonDown();
        Engine.Step();
        Assert.Equal(0, ItemDrag.Instance.iteminfo.ItemID);
        Assert.Equal(7, steve.ArmValue);
        Assert.True(level.hand.Armor[4].activeSelf);
        Assert.Equal(new[] { "Full", "Half" }, Sprites(bars));
        // The invincible hit wears nothing, so the chest goes from 112 to 111 and its durability
        // bar appears.
        steve.Hurt(1); // a hit that lands wears each piece worn
        steve.IsInvincible = true;
        steve.Hurt(1);
        Engine.Step();
        Assert.Equal((76, 111), (helmet.info.ItemDurable, chest.info.ItemDurable));
        Assert.True(chest.DurableBar[1].activeSelf);
        // Clicking a worn slot while dragging a fresh piece swaps them: the fresh one at 112 goes
        // on and the worn one at 111 comes into the drag.
        ItemDrag.Instance.iteminfo = Resources.Load<Stuff>("Item/golden_armor Variant").Iteminfo.ShallowClone();
        chest.OnButtonDown(); // the worn chest comes back to the hand
        Assert.Equal((112, 111), (chest.info.ItemDurable, ItemDrag.Instance.iteminfo.ItemDurable));
        ItemDrag.Instance.CleanItem();
        steve.IsInvincible = false;

        // With the drag empty, clicking the helmet slot takes the helmet off into the drag as ID
        // 19, dropping the value by 2 to 5; the gold chest still keeps IsGoldArm.
        helmet.OnButtonDown();
        Engine.Step();
        Assert.Equal(19, ItemDrag.Instance.iteminfo.ItemID);
        Assert.False(level.hand.Armor[0].activeSelf);
        Assert.Equal(5, steve.ArmValue);
        Assert.True(level.hand.IsGoldArm);

        chest.info.ItemDurable = 1;
        // At durability 1 the next hit wears the chest out: its slot empties, its model hides,
        // both bars show Null and the piglin no longer sees gold.
        steve.Hurt(1); // worn out
        Engine.Run(0.04f);
        Assert.Equal(0, chest.info.ItemID);
        Assert.False(level.hand.Armor[4].activeSelf);
        Assert.Equal(new[] { "Null", "Null" }, Sprites(bars));
        Assert.False(level.hand.IsGoldArm);
        Assert.False(piglin.PlayerWearGold);
    }

    // Keys walk Steve at MoveSpeed with the Run animation, turning where he goes; with phone control the
    // Always object's joystick walks him through InputCenter's curve.
    [Fact]
    public void Steve_walks_the_level_by_keys_and_by_the_joystick()
    {
        Input.SetKey(KeyCode.A, true);
        Engine.Run(1);
        // A walks along +x at this level's MoveSpeed of 5.5 and turns Steve to face +x.
        Near(new Vector3(5.5f, 0, 0), steve.GetComponent<Rigidbody>().velocity);
        Near(Vector3.right, steve.transform.forward);
        Assert.True(steve._anim.GetBool("Run"));
        Input.SetKey(KeyCode.A, false);
        InputCenter.instance.IsPhoneControll = true;
        Handler.instance.OnPointerDown(new PointerEventData());
        Handler.instance.OnDrag(new PointerEventData { position = new Vector2(0, 20) });
        Engine.Run(1);
        Near(new Vector3(0, 0, -2.75f), steve.GetComponent<Rigidbody>().velocity);
        Near(new Vector3(0, 0, -1), steve.transform.forward);
    }

    static CameraShiftButton ShiftButton()
    {
        var shift = Hud<CameraShiftButton>("CameraShiftButton");
        shift.text = Level.Child<Text>(shift.gameObject, "Label");
        shift.ka = Level.Clips("ka", 1)[0];
        shift.Camera_Free = Level.Art("Camera_Free");
        shift.Camera_Fixed = Level.Art("Camera_Fixed");
        shift.gameObject.SetActive(true);
        return shift;
    }

    [Fact]
    public void The_camera_follows_Steve_within_its_bounds_and_the_view_switch_goes_both_ways()
    {
        var shift = ShiftButton();
        var adjust = level.cameraMove.GetComponent<CameraAdjust>();
        Engine.Step();
        // After 1.4 s of D and W and 1.5 s to settle, the camera sits 4 below Steve's x at y 2 and
        // z 8; Steve's z is below 8, so along z the camera does not simply track him.
        level.cameraMove.GameStart();
        Input.SetKey(KeyCode.D, true);
        Input.SetKey(KeyCode.W, true);
        Engine.Run(1.4f);
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.W, false);
        Engine.Run(1.5f);
        var at = steve.transform.position;
        Near(new Vector3(at.x - 4, 2, 8), adjust.transform.position);
        Assert.True(at.z < 8);

        // The V key and the click below each toggle the view and each play the ka clip, which is
        // why two are counted at the end.
        Press(KeyCode.V);
        Assert.Equal(46, level.camera.fieldOfView);
        Assert.Equal("固定视角", shift.text.text);
        Assert.Equal(shift.Camera_Fixed, shift.GetComponent<Image>().sprite);
        Engine.Run(1.5f);
        Near(new Vector3(-0.4f, 2, 2.4f), adjust.transform.position);

        shift.OnPointerEnter(new PointerEventData());
        Click();
        Assert.Equal(42, level.camera.fieldOfView);
        Assert.Equal("自由视角", shift.text.text);
        Assert.Equal(new[] { 4f, 20f, 8f, 16f }, new[] { adjust.xmin, adjust.xmax, adjust.ymin, adjust.ymax });
        Assert.Equal(2, SoundManager.Instance.audioSource.oneShots.FindAll(c => c == shift.ka).Count);
    }

    // ResetP puts Steve back at StartPos; the animation events that clips send do what they say.
    [Fact]
    public void ResetP_puts_Steve_back_and_animation_events_act()
    {
        var reset = new GameObject("ResetPlace").AddComponent<ResetPlace>();
        reset.StartPos = new Vector3(16, 5, 10);
        var shift = ShiftButton();
        var clip = new GameObject("Clip");
        var events = clip.AddComponent<AnimatorChangeState>();
        events.animators = new[] { clip.AddComponent<Animator>(), Level.Child<Animator>(clip, "Him") };
        events.gameObj = new[] { Level.Child(clip, "Sign"), Level.Child(clip, "Lamp") };
        events.gameObj[0].SetActive(false);
        var smoke = Level.Child<DesTRoyGameOBJ>(clip, "Smoke");
        var sounds = Level.Clips("event");
        Engine.Step();
        steve.transform.position = new Vector3(4, 5, 4);
        reset.ResetP();
        Near(reset.StartPos, steve.transform.position);

        // Each pair is an animation event name and its argument, sent as a clip would send it.
        // HimOut sets IsGo on the second animator, and SetObjActive and SetObjFalse take a gameObj
        // index. FixedCamearaView switches the view button to fixed, and PlaySound and CameraShake
        // each play the clip given, with CameraShake also shaking the camera.
        foreach (var (name, value) in new (string, object)[] { ("HimOut", null), ("SetObjActive", 0), ("SetObjFalse", 1),
                     ("FixedCamearaView", null), ("PlaySound", sounds[0]), ("CameraShake", sounds[1]) })
            clip.SendMessage(name, value);
        Assert.True(events.animators[1].GetBool("IsGo") && events.gameObj[0].activeSelf && !events.gameObj[1].activeSelf);
        Assert.True(shift.IsFixedCameraView && level.camera.fieldOfView == 46 && level.cameraMove.IsCameraShake);
        Assert.Equal(sounds, SoundManager.Instance.audioSource.oneShots.GetRange(SoundManager.Instance.audioSource.oneShots.Count - 2, 2));
        // DesTRoy removes the smoke object and DestroyGameObj leaves the clip object inactive,
        // both seen after one step.
        smoke.SendMessage("DesTRoy");
        clip.SendMessage("DestroyGameObj");
        Engine.Step();
        Assert.True(smoke == null && !clip.activeSelf);
    }
}

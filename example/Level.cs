/*
 * Assembles a level scene by hand. Build opens the scene and makes the persistent Always object if
 * no object carries the "Always" tag. It then creates the camera rig, the Managers object and its
 * children, the player, the inventory and the card panel, keeping each root inactive until every
 * field is wired, and activates the roots at the end. Static helpers make inactive roots,
 * children, colliders, sound arrays and sprite lookups. The prefab factories (GridCell,
 * CardPrefab, Plant, Drop, Monster, Zombie) return Engine.Prefab objects with their components
 * filled in. A Level instance keeps the main components so callers can drive the level after
 * Build.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// Builds what a level scene holds, as Unity loads it from the scene file: each object is set up while
// inactive (components and inspector fields), then woken (Awake, OnEnable). Start runs on the first frame,
// so fields that scripts read in Start may still be changed before it.
public class Level
{
    /// <summary>
    /// These references are set by Build and its Player, Inventory and Cards steps, so they stay
    /// null on a Level created with new without Build.
    /// </summary>
    public CameraMove cameraMove;
    public Camera camera;
    public LevelManager manager;
    public ZombieCreateCenter spawner;
    public PlantCenter plantCenter;
    public CreateGrid grids;
    public Player_Steve steve;
    public Player_Item hand;
    public SlotManager bag;
    public CardManager cards;

    public static GameObject Inactive(string name, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        // The object is deactivated before it is parented, so nothing added to it wakes until
        // SetActive(true). A null parent leaves it at the scene root.
        var go = new GameObject(name) { tag = tag, layer = layer };
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        return go;
    }

    // A child that wakes with its parent (or stays part of its prefab).
    public static GameObject Child(GameObject parent, string name, Vector3 position = default)
    {
        var go = new GameObject(name);
        // Passing false keeps the local transform, so the position set next is an offset from the
        // parent, not a world point.
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = position;
        return go;
    }

    /// <summary>
    /// Adds one component of type T to a fresh child and returns that component, not the
    /// GameObject; callers reach the object through .gameObject.
    /// </summary>
    public static T Child<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

    // Sounds, sprites and materials are art that the game does not ship here: blank placeholders.
    public static AudioClip[] Clips(string name, int count = 2)
    {
        var clips = new AudioClip[count];
        // Loads Sound/<name>0 through Sound/<name>(count-1). Clips("plant") asks for Sound/plant0
        // and Sound/plant1, and with count 1 only index 0 exists, which is why callers write
        // Clips(x, 1)[0].
        for (int i = 0; i < count; i++) clips[i] = Resources.Load<AudioClip>("Sound/" + name + i);
        return clips;
    }

    /// <summary>
    /// The path is relative to Sprite/, so Art("Card/BigShroom") looks up Sprite/Card/BigShroom.
    /// </summary>
    public static Sprite Art(string name) => Resources.Load<Sprite>("Sprite/" + name);

    public static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default, bool trigger = false)
    {
        // Each call adds another BoxCollider, so two calls on one object give it two colliders.
        // With trigger set, the box reports overlaps and does not block.
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    // The screen point where Camera.main sees a world point, to put the mouse over it.
    public static Vector3 ScreenPointOf(Vector3 world)
    {
        // Projects by hand with a pinhole model. The offset from the camera is split into depth
        // along forward and sideways parts along right and up. Dividing by depth and by the
        // half-angle tangent gives coordinates from -1 to 1, and (n + 1) / 2 scales them to
        // pixels. The point must be in front of the camera, with depth above zero.
        Transform cam = Camera.main.transform;
        Vector3 d = world - cam.position;
        float depth = Vector3.Dot(d, cam.forward);
        // fieldOfView is the vertical angle in degrees, so half of it in radians gives the tangent
        // of the vertical half-extent at depth 1.
        float tan = (float)Math.Tan(Camera.main.fieldOfView * Mathf.Deg2Rad / 2);
        // The horizontal half-extent is the vertical one times width/height. Example: a point 11.5
        // deep and 2 to the right gives x = (2 / 11.5 / (tan·aspect) + 1) / 2 · width. A point
        // straight ahead lands at the screen centre.
        float aspect = (float)Screen.width / Screen.height;
        return new Vector3((Vector3.Dot(d, cam.right) / depth / (tan * aspect) + 1) / 2 * Screen.width,
            (Vector3.Dot(d, cam.up) / depth / tan + 1) / 2 * Screen.height, 0);
    }

    // The object kept across scenes: settings, sound, music and input (the phone's attack button and joystick).
    public static GameObject Always()
    {
        // The "Always" tag is what Build's FindGameObjectWithTag check looks for, so a second
        // Build does not make a second copy.
        var always = Inactive("Always", null, "Always");
        always.AddComponent<Dont>();
        always.AddComponent<Setting>();
        var sound = always.AddComponent<SoundManager>();
        sound.audioSource = Child<AudioSource>(always, "Sound");
        sound.audioSource_lower = Child<AudioSource>(always, "SoundLower");
        sound.sliderValue = Child<Slider>(always, "SoundSlider");
        sound.SliderValueForMusic = Child<Slider>(always, "MusicSlider");
        sound.sliderValue.value = sound.SliderValueForMusic.value = 1;
        var input = always.AddComponent<InputCenter>();
        // One child serves as both InputButtonA and attackButton.
        input.InputButtonA = input.attackButton = Child(always, "AttackButton");
        input.InputButtonA.AddComponent<AttackButton>();
        var stick = Child<Handler>(always, "Joystick");
        stick.HandleTransform = Child(stick.gameObject, "Handle").transform;
        stick.raduim = 1;
        // This 40 matches the divisor that Player_Steve.FixedUpdate applies to
        // Handler.InputImport's magnitude before evaluating curve.
        stick.radium2 = 40;
        // The curve runs straight from (0,0) to (1,1), so the phone speed factor is the input
        // magnitude / 40. A magnitude of 20 moves the player at half of MoveSpeed.
        input.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        var music = Child(always, "Music");
        music.tag = "MusicManager";
        music.AddComponent<MusicManager>().audioSource = new[] { Child<AudioSource>(music, "Track1"), Child<AudioSource>(music, "Track2") };
        // Activating the root last wakes every component here in one pass, after all references
        // are assigned.
        always.SetActive(true);
        return always;
    }

    // A level scene; buildIndex says which level it is (the Nether from 11 to 20). A boss level makes its boss
    // in the scene (boss) and holds it in LevelManager before the managers wake.
    public static Level Build(int buildIndex = 2, string sceneName = "Level2", Func<Enemy> boss = null)
    {
        Engine.OpenScene(sceneName, buildIndex);
        var level = new Level();
        // The Always object is created only when none exists.
        if (GameObject.FindGameObjectWithTag("Always") == null) Always();

        // The rig stays inactive until the end of Build, so CameraMove and CameraAdjust wake after
        // the camera child and their fields exist.
        var rig = Inactive("CameraRig");
        rig.AddComponent<Animator>();
        level.cameraMove = rig.AddComponent<CameraMove>();
        level.cameraMove.rspobj = Child(rig, "ReadySetPlant");
        level.cameraMove.Uit = new[] { Child(rig, "GameUI") };
        var adjust = rig.AddComponent<CameraAdjust>();
        adjust.X = -4;
        adjust.xmin = 4;
        adjust.xmax = 20;
        adjust.ymin = 8;
        adjust.ymax = 16;
        var cam = Child(rig, "Main Camera", new Vector3(0, 14, 0));
        // The "MainCamera" tag is what Camera.main finds, and ScreenPointOf reads it.
        cam.tag = "MainCamera";
        // A 90-degree pitch points the camera straight down, so forward is world -y, up is world
        // +z and right is world +x.
        cam.transform.eulerAngles = new Vector3(90, 0, 0);
        level.camera = cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        // Moving the rig after the camera is parented carries the camera along, so local (0, 14,
        // 0) becomes world (16, 16, 12).
        rig.transform.position = new Vector3(16, 2, 12);

        // Managers holds the level systems as components or children. It stays inactive until the
        // end so that LevelManager and the others wake only after BossEnemy, the grid cell and the
        // UI children are set.
        var managers = Inactive("Managers");
        level.manager = managers.AddComponent<LevelManager>();
        level.manager.Bar = Child<Image>(managers, "ProgressBar");
        level.manager.HugeWave = Child(managers, "HugeWave");
        level.manager.LastWave = Child(managers, "LastWave");
        level.manager.winobj = Child(managers, "Win");
        // The three banners are switched off so they stay hidden when Managers is activated.
        foreach (var banner in new[] { level.manager.HugeWave, level.manager.LastWave, level.manager.winobj }) banner.SetActive(false);
        // Count 1 gives a one-element array holding Sound/wave0.
        level.manager.WaveSound = Clips("wave", 1);
        level.manager.BigWave = 2;
        level.manager.BigWaveLast = 3;
        level.manager.FirstZombieAppearTime = 5;
        level.manager.SpeedUp = 0;
        level.spawner = managers.AddComponent<ZombieCreateCenter>();
        level.plantCenter = managers.AddComponent<PlantCenter>();
        level.plantCenter.PlantSound = Clips("plant");
        level.plantCenter.CardSound = Clips("card", 1)[0];
        managers.AddComponent<SunManager>().SunCount = 150;
        managers.AddComponent<Shovel>();
        var lose = managers.AddComponent<LoseUI>();
        lose.LosePanel = Child(managers, "LosePanel");
        lose.LosePanel.SetActive(false);

        var hearts = Child(managers, "Hearts");
        hearts.AddComponent<HeartManager>();

        level.grids = Child(managers, "Grids").AddComponent<CreateGrid>();
        // CreateGrid receives a Normal cell built by GridCell as its Grid.
        level.grids.Grid = GridCell();

        // Order matters here. Player sets hand before Inventory fills hand.slots, and Cards sets
        // cards, which every later CardReady call needs.
        level.Player(new Vector3(20, 5, 12));
        level.Inventory(managers);
        level.Cards(managers);
        // The boss factory is called once. Without one, IsBossFight and BossEnemy are left
        // untouched.
        if (boss != null)
        {
            level.manager.IsBossFight = true;
            level.manager.BossEnemy = boss();
        }

        // The player root was already activated inside Player, so its scripts wake before these
        // two. Each SetActive(true) here then wakes its hierarchy in turn: first the rig, then
        // Managers.
        rig.SetActive(true);
        managers.SetActive(true);
        return level;
    }

    // A grid cell (layer 7) that CreateGrid lays over the lawn.
    public static GameObject GridCell(Grid.BlockType type = Grid.BlockType.Normal)
    {
        var cell = Engine.Prefab("Grid");
        cell.tag = "Grid";
        // Tag "Grid" and layer 7 go on the cell root, which also gets a solid 2 by 1 by 2 box
        // collider.
        cell.layer = 7;
        Box(cell, new Vector3(2, 1, 2));
        cell.AddComponent<MeshRenderer>();
        var grid = cell.AddComponent<Grid>();
        // The type defaults to Normal, and Build calls GridCell with no argument.
        grid.type = type;
        grid.spriterender = Child<SpriteRenderer>(cell, "Select");
        grid.highlight_red = Child<SpriteRenderer>(cell, "Highlight");
        return cell;
    }

    // Steve in the level: Player_Steve and Player_Item with his items, sword hit box, bow and armour.
    void Player(Vector3 position)
    {
        // Tag "Player" and layer 10 are set on the root. It stays inactive until the end of Player
        // so its scripts wake with their children in place.
        var player = Inactive("Player", null, "Player", 10);
        player.transform.position = position;
        player.AddComponent<Rigidbody>();
        // The box is 1.8 tall and centred at 0.9, so it spans from the pivot at the feet to 1.8
        // above it.
        Box(player, new Vector3(0.6f, 1.8f, 0.6f), new Vector3(0, 0.9f, 0));
        player.AddComponent<Animator>();
        // Player_Steve.Start finds these two children by exactly these names. Renaming either
        // makes transform.Find return null.
        Child<SkinnedMeshRenderer>(player, "SimplePlayer.Body.Layer1");
        Child<SkinnedMeshRenderer>(player, "SimplePlayer.Body.Layer2");
        steve = player.AddComponent<Player_Steve>();
        hand = player.AddComponent<Player_Item>();
        hand.ItemGroup = Child(player, "Items").transform;
        // Makes one child per integer from 0 through empty_bottle, each named by casting back to
        // Stuff.Type. Gaps in the enum's values would give children with numeric names.
        for (int i = 0; i <= (int)Stuff.Type.empty_bottle; i++) Child(hand.ItemGroup.gameObject, ((Stuff.Type)i).ToString());
        hand.ShootPoint = Child(player, "ShootPoint", new Vector3(0, 1.2f, 0)).transform;
        var sweep = Child(player, "Sweep", new Vector3(0, 0, 0));
        // The trigger is 3 by 3 wide and 2 tall, centred 1 up so its base sits at the player's
        // feet.
        Box(sweep, new Vector3(3, 2, 3), new Vector3(0, 1, 0), true);
        hand.targetsweep = sweep.AddComponent<Sweep>();
        // The sweep starts inactive, so it only touches enemies while Player_Steve.Sweep has
        // switched it on.
        sweep.SetActive(false);
        var arrow = Engine.Prefab("PlayerArrow");
        Box(arrow, new Vector3(0.2f, 0.2f, 0.6f), default, true);
        arrow.AddComponent<PlayerArrow>().bow = Clips("bow", 1)[0];
        hand._PlayerArrow = arrow;
        // Player_Steve.Update sums these four entries into its own ArmValue each frame.
        hand.ArmValue = new int[4];
        hand.Armor = new GameObject[9];
        // Nine armour mesh children are made, each starting hidden.
        for (int i = 0; i < 9; i++)
        {
            hand.Armor[i] = Child(player, "Armor" + i);
            hand.Armor[i].AddComponent<MeshRenderer>();
            hand.Armor[i].SetActive(false);
        }
        player.SetActive(true);
    }

    // The inventory: 36 slots (the first nine are the hotbar), the dragged item, the tooltip and the exchanger.
    void Inventory(GameObject managers)
    {
        var ui = Child(managers, "Bag");
        var intro = ui.AddComponent<Intro>();
        intro.slots = new Slot[36];
        intro.highLights = new BagHighLight[36];
        intro.InventoryImage = ui.AddComponent<Image>();
        intro.Exchanger = Child(ui, "Exchanger");
        intro.Exchanger.SetActive(false);
        intro.Exchanger.AddComponent<ExchangerEnter>();
        intro.Bar = Child<Image>(ui, "ValueBar");
        intro.ValueText = Child<Text>(ui, "Value");
        intro.MaxValue = 100;
        var inventory = Child(ui, "Inventory");
        bag = inventory.AddComponent<SlotManager>();
        bag.slots = new Slot[36];
        var highlights = Child(ui, "Highlight");
        // Each pass makes slot i under Inventory and highlight i under Highlight, so a slot and
        // its highlight share an index. Every slot gets an Amount text and a durability bar.
        for (int i = 0; i < 36; i++)
        {
            var slot = Child(inventory, "Slot" + i);
            slot.AddComponent<Image>();
            var s = slot.AddComponent<Slot>();
            s.AmountText = Child<Text>(slot, "Amount");
            DurableBar(slot);
            var light = Child(highlights, "Light" + i);
            light.AddComponent<Image>();
            light.AddComponent<BagHighLight>();
        }
        hand.slots = new Slot[9];
        // The first nine children of Inventory, Slot0 to Slot8, double as the hotbar, so
        // hand.slots[i] is the same Slot as child i. SelectSquare indexes this array with
        // SelectCount, from 0 to 8.
        for (int i = 0; i < 9; i++) hand.slots[i] = inventory.transform.GetChild(i).GetComponent<Slot>();
        Child(managers, "SelectSquare").AddComponent<SelectSquare>();

        var drag = Child(managers, "ItemDrag");
        drag.AddComponent<Image>();
        // The dragged item gets the same Amount text and durability bar as a slot.
        drag.AddComponent<ItemDrag>().text = Child<Text>(drag, "Amount");
        DurableBar(drag);
        Child<ItemExChangeCenter>(managers, "ItemExChangeCenter");
        var info = Child<ItemInfo>(managers, "ItemInfo");
        info.Panel = Child(info.gameObject, "Panel");
        info.NameText = Child<Text>(info.Panel, "Name");
        info.DescriptionText = Child<Text>(info.Panel, "Description");
        // The button opens and closes the bag's window; the slots' scripts keep running while it is shut.
        var open = Child<OpenBagButton>(managers, "OpenBagButton");
        open.Bag = Child(ui, "Window");
        open.OpenBag = true;
    }

    // The durability bar that Slot, SlotsInhand and ItemDrag look up by name.
    public static void DurableBar(GameObject slot)
    {
        // 耐久条 is nested under 底子, so a lookup has to go through that parent.
        var back = Child(slot, "底子");
        back.AddComponent<Image>();
        Child<Image>(back, "耐久条");
    }

    // Card choice: the cards to choose (CardReady), the chosen ones (Card) and the start button.
    void Cards(GameObject managers)
    {
        var panel = Child(managers, "CardManager");
        cards = panel.AddComponent<CardManager>();
        cards.CardGroup = Child(panel, "CardGroup").transform;
        cards.CardSlot = Child(panel, "CardSlot").transform;
        var start = Child(panel, "StartButton");
        var button = start.AddComponent<StartButton>();
        // The start button's animator lives on a separate CardSelectPanel child of the panel.
        button._csanimator = Child<Animator>(panel, "CardSelectPanel");
        button.GraveButton = Clips("button", 1)[0];
        // _Card must be set before any CardReady call, because each CardReady copies this
        // reference.
        cards._Card = CardPrefab();
    }

    // The card that a chosen plant gets in the slot (Card finds its parts by name).
    public static GameObject CardPrefab()
    {
        var card = Engine.Prefab("Card");
        // Adding a RectTransform replaces the plain Transform, making the card a UI element.
        card.AddComponent<RectTransform>();
        card.AddComponent<Animator>();
        foreach (var part in new[] { "Picture", "Black", "Black2" }) Child<Image>(card, part);
        Child<Text>(card, "SunConsume");
        var c = card.AddComponent<Card>();
        c.CardSound = Clips("card", 1)[0];
        c.NoSound = Clips("nocard", 1)[0];
        return c.gameObject;
    }

    // A card to choose, for a plant prefab, placed in the card choice panel.
    public CardReady CardReady(GameObject plantPrefab)
    {
        // Each card to choose is created under the card panel and starts inactive, so CardReady
        // wakes with PlantPrefab, Card and CardParent already set. cards must already exist, which
        // means Cards (through Build) has run.
        var go = Inactive("CardReady " + plantPrefab.name, cards.transform);
        var ready = go.AddComponent<CardReady>();
        go.AddComponent<Image>();
        ready.PlantPrefab = plantPrefab;
        ready.image = Child<Image>(go, "Image");
        ready.text = Child<Text>(go, "Consume");
        ready.black = Child(go, "Black");
        ready.Card = cards._Card;
        // Each choice card gets CardGroup as CardParent, even though it sits under the panel
        // itself.
        ready.CardParent = cards.CardGroup;
        ready.CardPick = Clips("pick");
        go.SetActive(true);
        return ready;
    }

    // A plant prefab (tag "Plants", layer 10) with its atlas data.
    public static GameObject Plant(string name, int health, int sun = 50, float cd = 5, int appearLevel = 1)
    {
        var plant = Engine.Prefab(name);
        plant.tag = "Plants";
        plant.layer = 10;
        Box(plant, new Vector3(1, 1, 1), new Vector3(0, 0.5f, 0));
        var p = plant.AddComponent<Plants>();
        p.Health = health;
        // Each call makes a fresh in-memory PlantsData named after the plant, with its cost and
        // cooldown stored as strings.
        p.Atalasdata = ScriptableObject.CreateInstance<PlantsData>();
        p.Atalasdata.name = name;
        p.Atalasdata.function = name + " defends its lane";
        p.Atalasdata.Consume = sun.ToString();
        // InvariantCulture keeps the decimal point a dot, so cd 2.5 becomes "2.5" even under a
        // culture that writes "2,5".
        p.Atalasdata.CD = cd.ToString(System.Globalization.CultureInfo.InvariantCulture);
        p.Atalasdata.CardSprite = Art("Card/" + name);
        p.Atalasdata.AppearLevel = appearLevel;
        return plant;
    }

    // A dropped item prefab (Stuff adds its Rigidbody and MeshCollider).
    public static GameObject Drop(Stuff.Type type, int value = 1, int maxDurable = 1)
    {
        var drop = Engine.Prefab(type.ToString());
        var stuff = drop.AddComponent<Stuff>();
        // ItemID is the enum's integer value and ItemName its name. A new drop is one item at full
        // durability, so maxDurable 60 starts at 60 of 60.
        stuff.Iteminfo = new ItemInformation
        {
            ItemID = (int)type, ItemAmount = 1, ItemName = type.ToString(), ItemValue = value,
            ItemDurable = maxDurable, ItemMaxDurable = maxDurable, sprite = Art("Item/" + type),
        };
        return drop;
    }

    // The body every monster has: tag "Enemy", layer 8, Rigidbody, a collider, Animator and Enemy.
    public static Enemy Monster(string name, int health, float height = 1.8f)
    {
        var mob = Engine.Prefab(name);
        mob.tag = "Enemy";
        mob.layer = 8;
        mob.AddComponent<Rigidbody>();
        var capsule = mob.AddComponent<CapsuleCollider>();
        capsule.radius = 0.4f;
        capsule.height = height;
        // Centring at half the height puts the capsule's bottom at the pivot. The spider's height
        // of 0.9 gives a centre of 0.45.
        capsule.center = new Vector3(0, height / 2, 0);
        mob.AddComponent<Animator>();
        var enemy = mob.AddComponent<Enemy>();
        enemy.Health = health;
        // The sounds come from per-monster folders, for example Sound/Zombie/hurt0 and
        // Sound/Zombie/hurt1.
        enemy.HurtsSounds = Clips(name + "/hurt");
        enemy.DeathSounds = Clips(name + "/death");
        enemy.IdleSounds = Clips(name + "/idle");
        enemy.SelectMaterialByhand = true;
        enemy.Skinmeshrenderer = new[] { Child<SkinnedMeshRenderer>(mob, "Body") };
        enemy.Fire = Child(mob, "Fire");
        // The Fire child starts hidden.
        enemy.Fire.SetActive(false);
        enemy.掉落延迟时间 = 1;
        return enemy;
    }

    // A zombie: Enemy_Zombie eats what its AttackBox (a trigger in front of it) touches.
    public static GameObject Zombie(int health = 10, int damage = 2)
    {
        var enemy = Monster("Zombie", health);
        var zombie = enemy.gameObject.AddComponent<Enemy_Zombie>();
        zombie.MoveSpeed = 1;
        zombie.Damage = damage;
        zombie.AttackSoud = Clips("Zombie/eat");
        zombie.FalldOwn = Clips("Zombie/fall");
        // The box is centred 0.6 along the zombie's local x and is 0.4 wide, so it covers x from
        // 0.4 to 0.8 and y from 0 to 1.
        var box = Child(enemy.gameObject, "AttackBox", new Vector3(0.6f, 0, 0));
        Box(box, new Vector3(0.4f, 1, 0.4f), new Vector3(0, 0.5f, 0), true);
        zombie.attackBox = box.AddComponent<AttackBox>();
        // Returns the GameObject, whereas Monster returns the Enemy component.
        return enemy.gameObject;
    }
}

using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest
{
    /// <summary>
    /// The ID is the enum value. Durability defaults to 1 of 1, which counts as full.
    /// </summary>
    static ItemInformation Item(Stuff.Type type, int amount, int value = 0, int durable = 1, int maxDurable = 1) => new ItemInformation
    {
        ItemID = (int)type, ItemAmount = amount, ItemName = type.ToString(), ItemValue = value,
        ItemDurable = durable, ItemMaxDurable = maxDurable, sprite = Level.Art("Item/" + type),
    };

    /// <summary>
    /// ID and amount are compared as one pair, so a failure shows both.
    /// </summary>
    static void Holds(ItemInformation info, Stuff.Type type, int amount) => Assert.Equal(((int)type, amount), (info.ItemID, info.ItemAmount));

    // A level whose first frames have run: Intro has set up the bag and closed it.
    static Level Started(int buildIndex = 2, string sceneName = "Level2")
    {
        var level = Level.Build(buildIndex, sceneName);
        // 0.04 s lets Intro run its setup, which leaves the bag closed.
        Engine.Run(0.04f);
        return level;
    }

    // The bag's button clicked: the bag opens on the next frame.
    static void OpenBag()
    {
        OpenBagButton.Instance.ButtonDown();
        Engine.Step();
    }

    static ItemInformation Hand => ItemDrag.Instance.iteminfo;

    static int Value => Intro.instance.Value;

    // A drop lying beside Steve, within reach.
    static GameObject Drop(Level level, Stuff.Type type, float dx)
    {
        var drop = Object.Instantiate(Level.Drop(type));
        // Placed 0.5 above Steve and dx to one side, close enough to be picked up.
        drop.transform.position = level.steve.transform.position + new Vector3(dx, 0.5f, 0);
        return drop;
    }

    // The pointer enters a slot, the button is clicked, the pointer leaves.
    static void ClickOn(Slot slot, int button = 0)
    {
        // Pointer enter comes first, so the click lands on this slot.
        slot.OnPointerEnter(new PointerEventData());
        Click(button);
        slot.OnPointerExit(new PointerEventData());
    }

    // The hotbar shown while the bag is closed: a SlotsInhand mirroring a bag slot.
    static SlotsInhand Hotbar(Slot slot)
    {
        var go = new GameObject("SlotsInhand");
        go.AddComponent<Image>();
        Level.DurableBar(go);
        var mirror = go.AddComponent<SlotsInhand>();
        mirror.AmountText = Level.Child<Text>(go, "Amount");
        mirror.target = slot;
        return mirror;
    }

    // A slot of the exchanger's shop selling a dropped item's prefab for a value.
    static ExchangerSlots ShopSlot(Stuff.Type type, int value)
    {
        // The shop slot is a child of the exchanger, so it shows and hides with it.
        var go = Level.Child(Intro.instance.Exchanger, "Shop " + type);
        go.AddComponent<Image>();
        var shop = go.AddComponent<ExchangerSlots>();
        shop.stuff = Level.Drop(type, value).GetComponent<Stuff>();
        shop.Value = value;
        shop.text = Level.Child<Text>(go, "Price");
        shop.Black = Level.Child<Image>(go, "Black");
        shop.Pop = Level.Clips("pop", 1)[0];
        return shop;
    }

    static int Sounds(string name) => SoundManager.Instance.audioSource.oneShots.Count(c => c.name == name);

    // Drops fly to Steve and go onto their stacks or into the first empty slot; a full inventory takes nothing.
    [Fact]
    public void Drops_go_onto_their_stacks_or_into_empty_slots_and_a_full_inventory_takes_nothing()
    {
        var level = Started();
        Assert.False(OpenBagButton.Instance.OpenBag);
        var slots = level.bag.slots;
        // A stack of 64 is full, so a further bone goes to the first empty slot, slot 1.
        slots[0].iteminfo = Item(Stuff.Type.bone, 64);
        slots[5].iteminfo = Item(Stuff.Type.Zombie_meat, 3);
        Drop(level, Stuff.Type.bone, 1.5f);
        Drop(level, Stuff.Type.Zombie_meat, -1.5f);
        Engine.Run(1);
        Holds(slots[0].iteminfo, Stuff.Type.bone, 64);
        Holds(slots[1].iteminfo, Stuff.Type.bone, 1);
        Holds(slots[2].iteminfo, Stuff.Type.empty, 0);
        Holds(slots[5].iteminfo, Stuff.Type.Zombie_meat, 4);
        Assert.Equal(2, Sounds("pop"));
        slots[5].iteminfo.ItemAmount = 63;
        // 63 + 3 fills the stack to 64, and the 2 left over go to slot 2, the first empty one.
        Drop(level, Stuff.Type.Zombie_meat, 1.5f).GetComponent<Stuff>().Iteminfo.ItemAmount = 3;
        Engine.Run(1);
        Holds(slots[5].iteminfo, Stuff.Type.Zombie_meat, 64);
        Holds(slots[2].iteminfo, Stuff.Type.Zombie_meat, 2);

        foreach (var slot in slots.Where(s => s.iteminfo.ItemID == 0)) slot.iteminfo = Item(Stuff.Type.apple, 1);
        // One frame passes so the pickup sees the inventory full before the spider eye drops.
        Engine.Step();
        var left = Drop(level, Stuff.Type.spider_eye, 1.5f);
        Vector3 place = left.transform.position;
        Engine.Run(1);
        Assert.Equal(place, left.transform.position);
        Assert.DoesNotContain(slots, s => s.iteminfo.ItemID == (int)Stuff.Type.spider_eye);
        // Unclaimed, the drop is still there at 1 + 38.9 = 39.9 s and gone by 40.1 s.
        Engine.Run(38.9f);
        Assert.True(left != null);
        Engine.Run(0.2f);
        Assert.True(left == null);
    }

    // Clicks on slots take, put, swap, stack (the rest stays in hand), halve and take one.
    [Fact]
    public void Slot_clicks_take_put_swap_stack_halve_and_take_one()
    {
        var level = Started();
        var slots = level.bag.slots;
        slots[9].iteminfo = Item(Stuff.Type.apple, 7);
        slots[10].iteminfo = Item(Stuff.Type.gold_bar, 40);
        slots[11].iteminfo = Item(Stuff.Type.gold_bar, 30);
        slots[12].iteminfo = Item(Stuff.Type.enderpearl, 1);
        OpenBag();

        // A right click halves the stack: of 7 apples, 3 go to the hand and 4 stay.
        ClickOn(slots[9], 1);
        Holds(Hand, Stuff.Type.apple, 3);
        Holds(slots[9].iteminfo, Stuff.Type.apple, 4);
        ClickOn(slots[10]);
        Holds(Hand, Stuff.Type.gold_bar, 40);
        Holds(slots[10].iteminfo, Stuff.Type.apple, 3);
        // 30 + 40 is more than 64, so the slot is filled to 64 and 6 stay in the hand.
        ClickOn(slots[11]);
        Holds(Hand, Stuff.Type.gold_bar, 6);
        Holds(slots[11].iteminfo, Stuff.Type.gold_bar, 64);
        ClickOn(slots[13]);
        Holds(Hand, Stuff.Type.empty, 0);
        Holds(slots[13].iteminfo, Stuff.Type.gold_bar, 6);
        ClickOn(slots[10]);
        Holds(Hand, Stuff.Type.apple, 3);
        Holds(slots[10].iteminfo, Stuff.Type.empty, 0);
        ClickOn(slots[9]);
        Holds(Hand, Stuff.Type.empty, 0);
        Holds(slots[9].iteminfo, Stuff.Type.apple, 7);
        // A right click on a single item takes that one item.
        ClickOn(slots[12], 1);
        Holds(Hand, Stuff.Type.enderpearl, 1);
        Holds(slots[12].iteminfo, Stuff.Type.empty, 0);
    }

    // The durability bar shows wear in green, yellow and red; a worn-out item is lost; the hotbar mirrors its slot.
    [Fact]
    public void Durability_bars_follow_wear_a_worn_out_item_is_lost_and_the_hotbar_mirrors_its_slot()
    {
        var level = Started();
        var slot = level.bag.slots[0];
        var mirror = Hotbar(slot);
        slot.iteminfo = Item(Stuff.Type.apple, 5);
        Engine.Run(0.04f);
        Assert.Equal("5", mirror.AmountText.text);
        Assert.Same(slot.iteminfo.sprite, mirror.image.sprite);
        Assert.False(slot.DurableBar[0].activeSelf);

        slot.iteminfo = Item(Stuff.Type.golden_sword, 1, durable: 40, maxDurable: 40);
        Engine.Step();
        // Fill is durable / 40. At 30 the bar is green, at 10 yellow, at 4 red.
        foreach (var (durable, colour) in new[] { (30, Color.green), (10, Color.yellow), (4, Color.red) })
        {
            slot.iteminfo.ItemDurable = durable;
            Engine.Step();
            Assert.True(slot.DurableBar[1].activeInHierarchy);
            Assert.Equal(durable / 40f, slot.DurableBar[1].GetComponent<Image>().fillAmount);
            Assert.Equal(colour, slot.DurableBar[1].GetComponent<Image>().color);
            Assert.Equal(colour, mirror.DurableBar[1].GetComponent<Image>().color);
        }
        slot.iteminfo.ItemDurable = 0;
        // At zero durability, the item leaves the slot and plays one "break".
        Engine.Run(0.04f);
        Holds(slot.iteminfo, Stuff.Type.empty, 0);
        Assert.Equal(1, Sounds("break"));
        Engine.Step();
        // The mirror goes transparent one frame after its slot empties.
        Assert.Equal(0, mirror.image.color.a);
    }

    // Pointing at a slot lights its own highlight and shows the item's tooltip, leaving hides both; the title
    // bar drags the window.
    [Fact]
    public void Pointing_at_a_slot_highlights_it_shows_its_tooltip_and_the_title_bar_drags_the_window()
    {
        var level = Started();
        var slot = level.bag.slots[4];
        slot.iteminfo = Item(Stuff.Type.spider_eye, 2);
        slot.iteminfo.ItemDescription = "Poisonous";
        OpenBag();
        var light = slot.targetHighLight;
        // The highlight is the one named after the slot's index.
        Assert.Equal("Light4", light.name);
        slot.OnPointerEnter(new PointerEventData());
        Engine.Step();
        Assert.Equal(0.3f, light.GetComponent<Image>().color.a);
        Assert.True(ItemInfo.Instance.Panel.activeSelf);
        Assert.Equal(("spider_eye", "Poisonous"), (ItemInfo.Instance.NameText.text, ItemInfo.Instance.DescriptionText.text));
        slot.OnPointerExit(new PointerEventData());
        Engine.Step();
        Assert.Equal(0, light.GetComponent<Image>().color.a);
        Assert.False(ItemInfo.Instance.Panel.activeSelf);

        var titleBar = new GameObject("TitleBar").AddComponent<WindowDrag>();
        titleBar.inventory = Intro.instance.gameObject;
        titleBar.Distance = -150;
        titleBar.OnDrag(new PointerEventData { position = new Vector2(400, 700) });
        // The window follows the pointer, offset by Distance: 700 - 150 = 550.
        Assert.Equal(new Vector3(400, 550, 0), Intro.instance.transform.position);
    }

    // Selling the dragged item and a shift-clicked slot adds amount x value x durability share; buying
    // spends the value and adds the item, and too little value buys nothing.
    [Fact]
    public void Selling_by_drag_and_by_shift_click_adds_value_and_buying_spends_it()
    {
        var level = Started();
        var slots = level.bag.slots;
        slots[9].iteminfo = Item(Stuff.Type.golden_axe, 2, value: 10, durable: 30, maxDurable: 40);
        slots[10].iteminfo = Item(Stuff.Type.iron_sword, 3, value: 10, durable: 20, maxDurable: 40);
        var shop = ShopSlot(Stuff.Type.ghast_tear, 15);
        OpenBag();

        ClickOn(slots[9]);
        ExchangerEnter.Instance.AddValue();
        // 2 × 10 × 30/40 = 15, and the hand ends up empty.
        Assert.Equal(15, Value);
        Holds(Hand, Stuff.Type.empty, 0);
        // Shift is held only for this click.
        Input.SetKey(KeyCode.LeftShift, true);
        ClickOn(slots[10]);
        Input.SetKey(KeyCode.LeftShift, false);
        // A further 3 × 10 × 20/40 = 15 brings the value to 30.
        Assert.Equal(30, Value);
        Holds(slots[10].iteminfo, Stuff.Type.empty, 0);

        shop.ButtonDown();
        Engine.Step();
        // With 15 value left, the price of 15 is affordable, so the shade is clear.
        Assert.Equal(0, shop.Black.color.a);
        shop.ButtonDown();
        shop.ButtonDown();
        // The third purchase finds 0 value and buys nothing: 2 tears and 2 pops.
        Assert.Equal(0, Value);
        Holds(slots[0].iteminfo, Stuff.Type.ghast_tear, 2);
        Assert.Equal(2, Sounds("pop0"));
        Engine.Step();
        // A price the value can't pay is shaded at 0.4.
        Assert.Equal(0.4f, shop.Black.color.a);
        Assert.Equal(("0", 0f), (Intro.instance.ValueText.text, Intro.instance.Bar.fillAmount));
    }

    // On level 1 the exchanger starts shut and shift-click sells nothing; its button opens it and the bag
    // shows the exchanger picture; a shop slot shows its item, its price and a tooltip with the price.
    [Fact]
    public void The_exchanger_starts_shut_on_level_1_and_its_button_opens_it()
    {
        Started(1, "Level1");
        var intro = Intro.instance;
        intro.InventorySprite = Level.Art("Inventory");
        intro.ExChangerSprite = Level.Art("Exchanger");
        var slot = intro.slots[2];
        slot.iteminfo = Item(Stuff.Type.gold_bar, 4, value: 5);
        OpenBag();
        Input.SetKey(KeyCode.LeftShift, true);
        ClickOn(slot);
        // On level 1 the exchanger is shut, so shift-click sells nothing and the slot keeps all 4.
        Assert.False(intro.Exchanger.activeSelf);
        Assert.Equal(0, Value);
        Holds(slot.iteminfo, Stuff.Type.gold_bar, 4);
        Assert.Same(intro.InventorySprite, intro.InventoryImage.sprite);

        intro.ExchangerButton();
        var shop = ShopSlot(Stuff.Type.slimeball, 8);
        // The exchanger and the shop's texts appear one frame after the button.
        Engine.Step();
        Assert.True(intro.IsExchange && intro.Exchanger.activeSelf);
        Assert.Same(intro.ExChangerSprite, intro.InventoryImage.sprite);
        Assert.Equal("8", shop.text.text);
        Assert.Same(shop.stuff.Iteminfo.sprite, shop.GetComponent<Image>().sprite);
        shop.OnPointerEnter(new PointerEventData());
        Assert.Equal("slimeball", ItemInfo.Instance.NameText.text);
        // The tooltip's description ends with the price label and the value.
        Assert.EndsWith("价格：8", ItemInfo.Instance.DescriptionText.text);
    }
}

/*
 * Tests of how a level starts: Dave's talk, the camera rig's animation events, choosing cards from
 * ready cards into the card slot, planting on grid cells, and the conveyor. Each test builds a
 * level and fills in components on objects that are still inactive. It then activates them and
 * steps the engine. The camera events StartSelectCard, SetAnim, ReadySetPlant and GameStart are
 * sent by name through Animation, in the order the rig's animation would send them. Choose runs
 * the usual path and returns the slot cards for the planting tests.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelStartTests : GameTest
{
    /// <summary>
    /// The cards now in the card group, in child order. The count changes as cards are chosen or
    /// given back, so tests read it again after each change.
    /// </summary>
    static Card[] SlotCards(Level level) =>
        Enumerable.Range(0, level.cards.CardGroup.childCount).Select(i => level.cards.CardGroup.GetChild(i).GetComponent<Card>()).ToArray();

    /// <summary>
    /// A free lawn cell. The grid test shows cells at (2x, 4.5, 2z) for x 4 to 12 and z 4 to 8, so
    /// this is x = 6, z = 5.
    /// </summary>
    static readonly Vector3 Cell = new Vector3(12, 4.5f, 10);

    // The card choice as the camera and the player play it: each plant's card (ready at once), then the start.
    static Card[] Choose(Level level, params GameObject[] plants)
    {
        Setting.Instance.LevelNow = 2;
        // With AwakeWithNoCd a slot card starts with CdTimer equal to its Cd, so it can be planted
        // at once. The card test shows this as (50, 2, 2) for the card with Cd 2.
        foreach (var plant in plants) plant.GetComponent<Plants>().Atalasdata.AwakeWithNoCd = true;
        var readies = plants.Select(level.CardReady).ToArray();
        // One frame lets the ready cards set themselves up; the card test reads their price text
        // and sprite only after a step.
        Engine.Step();
        Animation(level, "StartSelectCard");
        foreach (var ready in readies)
        {
            // Each PointerDown moves a ready card into the slot; a frame follows each so the slot
            // is laid out before the next pick.
            ready.PointerDown();
            Engine.Step();
        }
        // The button must be pressed before GameStart: SetAnim sets CardOver only after
        // ButtonDown, as the Dave test shows.
        StartButton.instance.ButtonDown();
        Animation(level, "GameStart");
        Engine.Step();
        return SlotCards(level);
    }

    static void ClickOn(Vector3 cell, int button = 0)
    {
        // Planting goes by where the mouse is on screen, so the world cell is turned into a screen
        // point before the click.
        Input.SetMousePosition(ScreenPointOf(cell));
        Click(button);
    }

    /// <summary>
    /// Sends the event by name to the rig's object, the same way the rig's animation would send it.
    /// </summary>
    static void Animation(Level level, string animationEvent) => level.cameraMove.gameObject.SendMessage(animationEvent);

    static GameObject[] Planted() => GameObject.FindGameObjectsWithTag("Plants");

    // Dave, hidden until he shows himself, and the camera rig's animator that waits while he talks.
    static Dave Dave(Level level)
    {
        // Kept inactive so that ShowUp and the animator are set before Dave's own start code reads
        // them. The body stays hidden until he talks.
        var dave = Level.Inactive("Dave").AddComponent<Dave>();
        dave.ShowUp = true;
        dave.CameraAnimator = level.cameraMove.GetComponent<Animator>();
        dave.daveobj = Level.Child(dave.gameObject, "Body");
        dave.daveobj.SetActive(false);
        return dave;
    }

    // Dave talks on a level not yet passed; the camera's animation events then run the card choice and
    // the start, and the objects waiting for the start or for their time show.
    [Fact]
    public void Dave_talks_then_the_camera_events_run_the_start_and_objects_show_on_time()
    {
        var level = Level.Build();
        var rig = level.cameraMove.GetComponent<Animator>();
        var dave = Dave(level);
        var talk = dave.daveobj.AddComponent<TalkManager>();
        talk.text = Level.Child<Text>(dave.daveobj, "Text");
        talk.animator = dave.daveobj.AddComponent<Animator>();
        // Three clips, three lines and three AnimPlayOrder entries: line i sets the talk
        // animator's "Say" to AnimPlayOrder[i], so the second line gives 5.
        talk.DaveTalk = Level.Clips("dave", 3);
        talk.TextString = new[] { "Hi", "Zombies", "Plant" };
        talk.AnimPlayOrder = new[] { 4, 5, 6 };
        // Childd stays hidden through the talk and shows only on StartSelectCard.
        var cardSave = Level.Inactive("CardSave").AddComponent<CardSaveSystem>();
        cardSave.Childd = Level.Child(cardSave.gameObject, "Saved");
        var delay = Level.Inactive("Delay").AddComponent<DelaySetActive>();
        delay.delayObj = new[] { Level.Child(delay.gameObject, "Sun"), Level.Child(delay.gameObject, "Hint") };
        // These times count from GameStart: five seconds before it nothing shows, 1.5 s after it
        // only Sun shows, and 3.5 s after it Hint shows as well.
        delay.delayTime = new[] { 1f, 3f };
        var timed = Level.Inactive("Timed").AddComponent<WhichTimeSetTrue>();
        // This time counts from activation, not from GameStart: Sign is still hidden after about
        // one second and shown after about two.
        timed.time = 1.5f;
        timed.OBJs = new[] { Level.Child(timed.gameObject, "Sign") };
        timed.OBJs[0].SetActive(false);
        var boss = Level.Inactive("BossManager").AddComponent<BossManager>();
        boss.Boss = Level.Child(boss.gameObject, "Boss");
        // All five are activated together once their fields are set, so each one's start code sees
        // a complete setup.
        foreach (var go in new Component[] { dave, cardSave, delay, timed, boss }) go.gameObject.SetActive(true);
        Engine.Step();

        // While Dave talks his body shows and the rig's animator is off, so the camera waits.
        Assert.True(dave.daveobj.activeSelf && !rig.enabled);
        Assert.Equal("Hi", talk.text.text);
        // A click straight after a line appears is ignored. A click after a second has passed
        // moves to the next line.
        Click();
        Assert.Equal("Hi", talk.text.text);
        Engine.Run(1);
        Click();
        Assert.Equal("Zombies", talk.text.text);
        Assert.Equal(5, talk.animator.GetInteger("Say"));
        Assert.False(timed.OBJs[0].activeSelf);
        Engine.Run(1);
        Click();
        Assert.Equal("Plant", talk.text.text);
        Assert.True(talk.TalkOver && talk.animator.GetBool("Over"));
        Assert.True(timed.OBJs[0].activeSelf);
        Assert.False(cardSave.Childd.activeSelf);

        Animation(level, "StartSelectCard");
        Engine.Step();
        Assert.True(cardSave.Childd.activeSelf);
        // SetAnim before the start button leaves CardOver false; the same event after ButtonDown
        // sets it.
        Animation(level, "SetAnim");
        Assert.False(rig.GetBool("CardOver"));
        StartButton.instance.ButtonDown();
        Animation(level, "SetAnim");
        Assert.True(rig.GetBool("CardOver"));
        Animation(level, "ReadySetPlant");
        Assert.True(level.cameraMove.rspobj.activeSelf);
        // Between ReadySetPlant and GameStart nothing that waits for the start may show, however
        // long the game runs.
        Engine.Run(5);
        Assert.False(boss.Boss.activeSelf || delay.delayObj[0].activeSelf || level.cameraMove.Uit[0].activeSelf);

        Animation(level, "GameStart");
        Engine.Step();
        Assert.False(level.cameraMove.rspobj.activeSelf);
        Assert.True(level.cameraMove.Uit[0].activeSelf && boss.Boss.activeSelf);
        Engine.Run(1.5f);
        Assert.True(delay.delayObj[0].activeSelf && !delay.delayObj[1].activeSelf);
        Engine.Run(2);
        Assert.True(delay.delayObj[1].activeSelf);

        // The shake flag is turned into one frame of IsShake on the camera's animator, which
        // clears on the next frame.
        level.cameraMove.IsCameraShake = true;
        Engine.Step();
        Assert.True(level.camera.GetComponent<Animator>().GetBool("IsShake"));
        Engine.Step();
        Assert.False(level.camera.GetComponent<Animator>().GetBool("IsShake"));
    }

    // A level already passed skips Dave; a level without card choice (NoAppear) goes straight on.
    [Fact]
    public void A_passed_level_skips_Dave_and_a_level_without_card_choice_skips_it()
    {
        var level = Level.Build(3, "Level3");
        // LevelNow 4 marks level 3 as already passed, so Dave stays hidden.
        Setting.Instance.LevelNow = 4;
        var dave = Dave(level);
        // The animator is turned off first, so that Dave turning it back on can be seen.
        dave.CameraAnimator.enabled = false;
        dave.gameObject.SetActive(true);
        level.cameraMove.NoAppear = true;
        Engine.Step();

        Assert.True(!dave.daveobj.activeSelf && dave.CameraAnimator.enabled);
        Animation(level, "StartSelectCard");
        Animation(level, "SetAnim");
        // With NoAppear, StartSelectCard does not open the choice, and SetAnim sets CardOver
        // without the start button.
        Assert.False(level.cameraMove.SelectOn);
        Assert.True(dave.CameraAnimator.GetBool("CardOver"));
    }

    // Cards for several plants are chosen from PlantsData up to MaxCardAmount (reached once), given back
    // by a second click or through the slot card; NumOrder moves and picks with the pad; the start button ends it.
    [Fact]
    public void Cards_are_chosen_up_to_the_limit_given_back_and_the_start_button_ends_the_choice()
    {
        var level = Level.Build();
        Setting.Instance.LevelNow = 3;
        // Plant i costs 25(i + 1) sun and has Cd i + 1, so Plant1 costs 50 and has Cd 2.
        var plants = Enumerable.Range(0, 8).Select(i => Level.Plant("Plant" + i, 10, sun: 25 * (i + 1), cd: i + 1)).ToArray();
        plants[1].GetComponent<Plants>().Atalasdata.AwakeWithNoCd = true;
        var readies = plants.Select(level.CardReady).ToArray();
        // Rose appears from level 4 on, and LevelNow is 3, so its ready card is hidden after the
        // first frame.
        var later = level.CardReady(Level.Plant("Rose", 10, appearLevel: 4));
        // NumOrder on the ready cards' parent lets the pad move between them; a second NumOrder of
        // type card sits on the slot.
        var order = Level.Child(level.cards.gameObject, "Readies").AddComponent<NumOrder>();
        foreach (var ready in readies.Append(later)) ready.transform.SetParent(order.transform, false);
        level.cards.CardGroup.gameObject.AddComponent<NumOrder>().type = NumOrder.Type.card;
        Engine.Step();
        Press(KeyCode.JoystickButton0);
        Assert.False(later.gameObject.activeSelf);
        Assert.Equal("50", readies[1].text.text);
        Assert.Equal(Level.Art("Card/Plant1"), readies[1].image.sprite);

        Animation(level, "StartSelectCard");
        foreach (var ready in readies)
        {
            ready.PointerDown();
            Engine.Step();
        }
        var cards = SlotCards(level);
        // Only seven of the eight ready cards fit in the slot; the eighth PointerDown selects
        // nothing.
        Assert.Equal(7, cards.Length);
        Assert.False(readies[7].IsSelected);
        // Expected order: Plant0 (25 sun, Cd 1, timer 0), Plant1 (50, 2, 2, ready at once) and
        // Plant2 (75, 3, 0).
        Assert.Equal(new[] { (25, 1f, 0f), (50, 2f, 2f), (75, 3f, 0f) }, cards.Take(3).Select(c => (c.SunConsume, c.Cd, c.CdTimer)));
        Assert.Equal(readies[2].image.sprite, cards[2].sprite);

        // During the choice a card is given back two ways: a second PointerDown on its ready card,
        // or a click on its slot card. Seven minus these two leaves five.
        readies[0].PointerDown();
        cards[2].OnbuttonDown();
        Engine.Run(0.1f);
        Assert.Equal(5, SlotCards(level).Length);
        Assert.False(readies[0].IsSelected || readies[2].IsSelected || readies[0].black.activeSelf);
        // The cross axis is pushed for one frame and then released, so the selection moves once.
        Input.SetAxis("CrossVertical", -1);
        Engine.Step();
        Input.SetAxis("CrossVertical", 0);
        Engine.Step();
        Assert.Equal(7, order.NowSelectedCard);
        Assert.Equal("Card2", order.cardReadysImages[7].sprite.name);
        // The pad's first button picks the highlighted ready card, so Plant7 joins the end of the
        // slot.
        Press(KeyCode.JoystickButton0);
        Engine.Step();
        Assert.Equal(plants[7], SlotCards(level).Last().PlantPrefab);

        // The pad's second button works as the start button: the choice ends, the button's
        // animator goes out and the rig gets CardOver.
        Press(KeyCode.JoystickButton1);
        Assert.True(StartButton.instance.SelectOver && StartButton.instance._csanimator.GetBool("IsOut"));
        Assert.True(level.cameraMove.GetComponent<Animator>().GetBool("CardOver"));
        Assert.False(StartButton.instance.gameObject.activeSelf);
        // After the start a click on a slot card no longer gives it back, and it is not held for
        // planting either: the slot still holds six.
        cards[1].OnbuttonDown();
        Engine.Step();
        Assert.True(cards[1].CanSelect && PlantCenter.Instance.cardslot == null);
        Assert.Equal(6, SlotCards(level).Length);
    }

    // CreateGrid lays its cells; a chosen card and a click on a free cell plant its plant 0.5 above the
    // cell, spend its sun and restart its cooldown; the planted cell then refuses another plant.
    [Fact]
    public void A_chosen_card_plants_on_a_free_cell_and_the_planted_cell_refuses()
    {
        var level = Level.Build();
        var cards = Choose(level, Level.Plant("Peashooter", 10), Level.Plant("Wallnut", 10, 25));
        var cells = Enumerable.Range(0, level.grids.transform.childCount).Select(i => level.grids.transform.GetChild(i).position);
        // Nine columns by five rows, 45 cells. Both lists are sorted by x, then z, so the order of
        // the grid's children does not matter.
        var lawn = from x in Enumerable.Range(4, 9) from z in Enumerable.Range(4, 5) select new Vector3(2 * x, 4.5f, 2 * z);
        Assert.Equal(lawn.OrderBy(v => v.x).ThenBy(v => v.z), cells.OrderBy(v => v.x).ThenBy(v => v.z));

        cards[0].OnbuttonDown();
        ClickOn(Cell);
        Assert.Equal(Cell + Vector3.up * 0.5f, Planted().Single().transform.position);
        // The conveyor test shows 150 sun before any spending, so the Peashooter's default price
        // is 50: 150 − 50 = 100.
        Assert.Equal(100, SunManager.Instance.SunCount);
        // Planting restarts the cooldown: CdTimer drops to about 0 and the card can be selected
        // again within five seconds.
        Assert.True(!cards[0].CanSelect && cards[0].CdTimer < 0.1f);
        Assert.Null(PlantCenter.Instance.cardslot);

        // The cell is taken, so the Wallnut is not planted: no sun is spent and its card is still
        // held.
        cards[1].OnbuttonDown();
        ClickOn(Cell);
        Assert.Single(Planted());
        Assert.Equal(100, SunManager.Instance.SunCount);
        Assert.Equal(cards[1], PlantCenter.Instance.cardslot);
        Engine.Run(5);
        Assert.True(cards[0].CanSelect);
    }

    // A card short of sun can't be chosen, a right click cancels, and soul sand takes only a SoulSand_Shooter.
    [Fact]
    public void Planting_refuses_a_card_short_of_sun_a_cancelled_card_and_soul_sand_for_other_plants()
    {
        var level = Level.Build();
        var shooter = Level.Plant("SoulShooter", 10);
        shooter.AddComponent<SoulSand_Shooter>();
        var sand = Level.GridCell(Grid.BlockType.Soul_Sand);
        // The soul sand prefab is moved before it is instantiated, so the copy lands at x 6, z 12
        // on the lawn.
        sand.transform.position = new Vector3(6, 4.5f, 12);
        Object.Instantiate(sand);
        var cards = Choose(level, Level.Plant("Peashooter", 10), Level.Plant("Melon", 10, 200), shooter);

        // Melon costs 200 and only 150 is at hand, so the click plays the card's NoSound and
        // nothing is held.
        cards[1].OnbuttonDown();
        Assert.Equal(cards[1].NoSound, SoundManager.Instance.audioSource.oneShots.Last());
        Assert.Null(PlantCenter.Instance.cardslot);
        cards[0].OnbuttonDown();
        // A right click cancels the held card.
        ClickOn(Cell, 1);
        Assert.Null(PlantCenter.Instance.cardslot);
        // A left click with no card held plants nothing.
        ClickOn(Cell);
        cards[0].OnbuttonDown();
        // Soul sand refuses the Peashooter, so the sun stays at 150; only the plant with
        // SoulSand_Shooter is accepted.
        ClickOn(sand.transform.position);
        Assert.Empty(Planted());
        Assert.Equal(150, SunManager.Instance.SunCount);
        cards[2].OnbuttonDown();
        ClickOn(sand.transform.position);
        Assert.NotNull(Planted().Single().GetComponent<SoulSand_Shooter>());
    }

    // On a conveyor level TransPortCard brings a free one-use card every 4 s, ten at most; a used one goes.
    [Fact]
    public void The_conveyor_brings_free_one_use_cards_every_4_seconds()
    {
        var level = Level.Build();
        var conveyor = Level.Inactive("Conveyor").AddComponent<TransPortCard>();
        conveyor.plantsObj = new[] { Level.Plant("Peashooter", 10), Level.Plant("Wallnut", 10) };
        conveyor.Card = Level.CardPrefab();
        // Set on the prefab, so every card the conveyor makes is used once and then removed.
        conveyor.Card.GetComponent<Card>().UseOnlyOnce = true;
        conveyor.CardParent = level.cards.CardGroup;
        conveyor.gameObject.SetActive(true);
        Engine.Step();
        Animation(level, "GameStart");
        // The four seconds count from GameStart: no card at 3.9 s, one at 4.1 s.
        Engine.Run(3.9f);
        Assert.Empty(conveyor.cardlists);
        Engine.Run(0.2f);
        var card = SlotCards(level).Single();
        Assert.True(card.CanSelect && card.UseOnlyOnce && card.SunConsume == 0);
        Assert.Contains(card.PlantPrefab, conveyor.plantsObj);

        // Forty more seconds would bring ten more cards at the 4 s rate, but the belt holds at
        // most ten.
        Engine.Run(40);
        Assert.Equal(10, conveyor.cardlists.Count);
        // The first card has come to rest at x = 23, compared to zero decimals.
        Assert.Equal(23, conveyor.cardlists[0].anchoredPosition.x, 0);
        card.OnbuttonDown();
        ClickOn(Cell);
        // The free card plants its own prefab and costs nothing, so the sun stays at 150. The card
        // is destroyed, and the belt fills back to ten within four seconds.
        Assert.Equal(card.PlantPrefab.name + "(Clone)", Planted().Single().name);
        Assert.Equal(150, SunManager.Instance.SunCount);
        Assert.True(card == null);
        Assert.Equal(9, conveyor.cardlists.Count);
        Engine.Run(4);
        Assert.Equal(10, conveyor.cardlists.Count);
    }
}

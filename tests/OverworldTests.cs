/*
 * Tests the overworld scenes. Each test calls Overworld to open a scene and build its ground,
 * options object, Steve and following camera, then drives Steve with faked keys or joystick
 * events. Play stands in for physics: it steps 50 frames a second, pushes Steve back up to y 0 so
 * the ground blocks hold him, and returns his highest y, so any jump shows as a value above 0.
 * After portals and reopenings, the tests read back the saved places, the Setting string and the
 * active scene name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OverworldTests : GameTest
{
    // Keys and joystick (by its curve) walk, turn and jump Steve (at a step, not a wall); footsteps by block;
    // the camera follows; the saved place comes back till CleanData.
    [Fact]
    public void Steve_walks_jumps_a_step_and_is_put_back_where_he_was_saved()
    {
        var steve = Overworld();
        // The 2 high block at z -2 is the wall and the 1 high block at z -11 is the step. The
        // wall's top at 2 rises above both ray heights (0.3 and 1.3), while the step's top at 1
        // falls between them.
        Block("Stone", new Vector3(0, 1, -2), new Vector3(1, 2, 1));
        Block("Stone", new Vector3(0, 0.5f, -11), Vector3.one);
        Input.SetKey(KeyCode.W, true);
        // A top of 0 over the first second shows that meeting the wall did not start a jump.
        Assert.Equal(0f, Play(steve, 1));
        Assert.Equal(-3.5f, steve.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.True(steve.GetComponent<Animator>().GetBool("Run") && Near(steve.transform.forward, new Vector3(0, 0, -1)));
        // At 3.5 units a second, the 3.2 seconds walked so far carry him about 11 units to the
        // step, where a top between 0.3 and 1 shows a jump.
        Assert.InRange(Play(steve, 2.2f), 0.3f, 1);
        Input.SetKey(KeyCode.W, false);
        Play(steve, 1.2f);
        // The grass block spans z -5 to 3 and the stone block z -13 to -5, so the first footstep
        // is a grass clip and the last one a stone clip.
        Assert.Contains(Sounds[0], steve.walksound_grass);
        Assert.Contains(Sounds[Sounds.Count - 1], steve.walksound_stone);
        Vector3 place = steve.transform.position;
        Assert.True(Near(GameObject.FindWithTag("MainCamera").transform.position, place + new Vector3(0, 0, 6)));
        // Reopening builds a new Steve turned to face +x, so finding him at the old place and
        // facing -z after one step shows that the saved place and facing were restored.
        var again = Overworld();
        InputCenter.instance.IsPhoneControll = true;
        Engine.Step();
        Assert.True(Near(again.transform.position, place) && Near(again.transform.forward, new Vector3(0, 0, -1)));
        // With phone control on, a drag to x 30 walks him along -x; the expected speed comes
        // through InputCenter's curve rather than straight from MoveSpeed 2.5.
        Handler.instance.OnPointerDown(new PointerEventData());
        Handler.instance.OnDrag(new PointerEventData { position = new Vector2(30, 0) });
        Play(again, 0.5f);
        var body = again.GetComponent<Rigidbody>();
        Assert.Equal(-2.625f, body.velocity.x, 3);
        Handler.instance.OnPointerUp(new PointerEventData());
        Play(again, 0.1f);
        Assert.Equal(Vector3.zero, body.velocity);
        body.velocity = Vector3.up * 8; // a jump
        // One frame takes exactly 1 off the upward speed, and Run stays off while he rises with no
        // input.
        Engine.Step();
        Assert.Equal(7, body.velocity.y);
        Assert.False(again.GetComponent<Animator>().GetBool("Run"));
        // CleanData drops the saved place, so the next overworld starts Steve at the origin.
        again.CleanData();
        var fresh = Overworld();
        Engine.Step();
        Assert.True(Near(fresh.transform.position, Vector3.zero));
    }

    // At LevelNow 3 the level 5 portal hides; the Nether one takes Steve after its first second only, and he walks there.
    [Fact]
    public void An_unlocked_portal_entered_after_its_first_second_loads_its_select_scene()
    {
        var steve = Overworld();
        Setting.Instance.LevelNow = 3;
        // The locked portal needs level 5 while LevelNow is 3, so it must hide; the Nether portal
        // stands on Steve's starting place.
        var locked = Trigger<Portal>(new Vector3(3, 1, 0));
        locked.LevelWhenAppear = 5;
        Trigger<Portal>(Vector3.up).where = Portal.ToWhere.Nether;
        Input.SetKey(KeyCode.S, true);
        // Walking +z for 0.8 s keeps him inside the Nether portal's first second, so no scene
        // loads.
        Play(steve, 0.8f);
        Assert.False(locked.gameObject.activeSelf);
        Assert.Equal("MainWorld", SceneManager.GetActiveScene().name);
        Input.SetKey(KeyCode.S, false);
        Input.SetKey(KeyCode.W, true);
        // Walking back along -z through the portal after that first second loads Select_Nether,
        // records scene 1 in Setting and saves his place near the portal's z 0.
        Play(steve, 1);
        Assert.Equal("Select_Nether", SceneManager.GetActiveScene().name);
        Assert.Contains("\"ToWhichScene\":1", PlayerPrefs.GetString("Setting"));
        Assert.InRange(JsonUtility.FromJson<OverWorld_STEVE.PlayerData>(PlayerPrefs.GetString("PlayerMainWorld")).Pos.z, 0, 0.6f);
        var there = Overworld("Select_Nether"); // the clock runs again there
        Play(there, 0.5f);
        Assert.True(there.transform.position.z < -1);
    }

    // A tree shows its level UI near Steve, closes it as he goes and loads its level; AppearWhen; PortalAnim.
    [Fact]
    public void Trees_show_their_level_near_Steve_and_load_it()
    {
        var steve = Overworld("Select_mainWorld");
        Setting.Instance.LevelNow = 5;
        var tree = Tree(5, new Vector3(0, 0, -1));
        var locked = Tree(6, new Vector3(3, 0, -7));
        var take = Trigger<PortalAnim>(new Vector3(0, 1, -8));
        take.portalSound = Level.Clips("portalAnim", 1)[0];
        // At LevelNow 5 the level 6 tree hides, while Steve at the origin is within Distance 3 of
        // the level 5 tree, whose UI opens after one step.
        Engine.Step();
        Assert.True(tree.UIforSelect.activeSelf && !tree.UIanimator.GetBool("IsClose"));
        Assert.False(locked.gameObject.activeSelf);
        Input.SetKey(KeyCode.W, true);
        // Walking 2.5 s at 3.5 units a second takes him out of the tree's range, which closes its
        // UI, and past the PortalAnim trigger at z -8, which hides him and plays its sound.
        Play(steve, 2.5f);
        Assert.True(tree.UIanimator.GetBool("IsClose"));
        Assert.False(steve.gameObject.activeSelf);
        Assert.Contains(take.portalSound, Sounds);
        tree.LoadLevel();
        Engine.Step();
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
    }

    // The overworld: ground (layer 9), options (MainSystem), Steve, his camera.
    static OverWorld_STEVE Overworld(string scene = "MainWorld")
    {
        // The Always object is built only if none exists, so reopening a scene does not add a
        // second one.
        Engine.OpenScene(scene, 1);
        if (GameObject.FindWithTag("Always") == null) Level.Always();
        Block("Grass_Block", new Vector3(0, -0.5f, -1), new Vector3(9, 1, 8));
        Block("Stone", new Vector3(0, -0.5f, -9), new Vector3(9, 1, 8));
        var options = new GameObject("Options");
        var main = options.AddComponent<MainSystem>();
        main.PathText = Level.Child<Text>(options, "Path");
        main.ButtonImage = new[] { Level.Child<Image>(options, "Wide"), Level.Child<Image>(options, "Slim") };
        main.MeshData = main.SlimMeshData = new[] { new Mesh(), new Mesh() };
        var player = new GameObject("Steve") { tag = "Player", transform = { eulerAngles = new Vector3(0, 90, 0) } };
        player.AddComponent<Rigidbody>();
        Level.Box(player, new Vector3(0.6f, 1.8f, 0.6f), new Vector3(0, 0.9f, 0));
        player.AddComponent<Animator>();
        foreach (var layer in new[] { "Layer1", "Layer2" }) Level.Child<SkinnedMeshRenderer>(player, "SimplePlayer.Body." + layer);
        var steve = player.AddComponent<OverWorld_STEVE>();
        steve.MoveSpeed = 2.5f;
        steve.JunpForce = 8;
        steve.RayUP = Level.Child(player, "RayUP", new Vector3(0, 1.3f, 0)).transform;
        steve.RayDOWN = Level.Child(player, "RayDOWN", new Vector3(0, 0.3f, 0)).transform;
        steve.walksound_grass = Level.Clips("grass");
        steve.walksound_stone = Level.Clips("stone");
        var camera = new GameObject("Camera") { tag = "MainCamera" }.AddComponent<OverWorld_Camera>();
        camera.Zshift = 6;
        return steve;
    }

    static void Block(string name, Vector3 center, Vector3 size)
    {
        Level.Box(new GameObject(name) { layer = 9, transform = { position = center } }, size);
    }

    static T Trigger<T>(Vector3 position) where T : Component
    {
        var portal = new GameObject(typeof(T).Name) { transform = { position = position } };
        Level.Box(portal, new Vector3(2, 2, 0.4f), default, true);
        return portal.AddComponent<T>();
    }

    static smallTree Tree(int level, Vector3 position)
    {
        var tree = new GameObject("smallTree") { transform = { position = position } };
        var script = tree.AddComponent<smallTree>();
        script.Level = level;
        script.Distance = 3;
        script.UIforSelect = Level.Child(tree, "LevelUI");
        script.UIanimator = script.UIforSelect.AddComponent<Animator>();
        script.UIforSelect.SetActive(false);
        tree.AddComponent<AppearWhen>().whenl = level;
        return script;
    }

    static List<AudioClip> Sounds => SoundManager.Instance.audioSource.oneShots;
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 0.05f;

    // Frames in which the ground holds Steve up, as Unity's physics would; gives his highest point.
    static float Play(OverWorld_STEVE steve, float seconds)
    {
        float top = 0;
        var body = steve.GetComponent<Rigidbody>();
        for (int frame = 0; frame < Math.Round(seconds * 50) && steve != null; frame++)
        {
            Engine.Step();
            Vector3 place = steve.transform.position;
            top = Math.Max(top, place.y);
            // Below y 0 he is set back to 0 and any downward speed is cleared, as if he stood on
            // the ground blocks' tops.
            if (place.y >= 0) continue;
            steve.transform.position = new Vector3(place.x, 0, place.z);
            body.velocity = new Vector3(body.velocity.x, Math.Max(body.velocity.y, 0), body.velocity.z);
        }
        return top;
    }
}

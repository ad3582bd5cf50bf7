/*
 * Tests the title scene and the managers that outlive it: the start, options and reset-save
 * colliders picked by mouse ray, the saved settings and skin choice, and the sound, music, input
 * and sun managers. Title() builds the scene inactive and wires every field, then activates it, so
 * the components start up with their references already set. Engine.Reset followed by Title()
 * stands for quitting and starting again; saved PlayerPrefs and files outlive it, as the read-back
 * assertions show. Raises drives one input for one frame to check that a flag is raised and then
 * dropped.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
    /// <summary>
    /// World points of the three title colliders, 10 units in front of the camera. MouseOver
    /// projects them to screen points so that clicks land on them.
    /// </summary>
    static readonly Vector3 StartGame = new Vector3(-3, 0, 10), Option = new Vector3(0, 0, 10), ReSave = new Vector3(3, 0, 10);
    /// <summary>
    /// Set again by every Title() call, so after a Reset they point to the new scene's components.
    /// </summary>
    Setting setting;
    Select select;
    MainSystem main;

    // The title scene (build index 0) as Unity loads it: "Always" with the options panel, Select with its lights and
    // confirm UI, MainSystem with its options' parts and meshes, and three colliders before Camera.main.
    void Title(bool debug = false)
    {
        // Opens the scene at build index 0. The scene names are added so that loading build index
        // 1 reaches Level1.
        Engine.OpenScene("Title", 0);
        Engine.BuildScenes.AddRange(new[] { "Title", "Level1", "Level2" });
        setting = Level.Always().GetComponent<Setting>();
        setting.SettingPanel = Level.Child(setting.gameObject, "SettingPanel");
        // Kept inactive until everything is wired, then activated at the end.
        var scene = Level.Inactive("Title");
        var cam = Level.Child(scene, "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        foreach (var (name, at) in new[] { ("StartGame", StartGame), ("Option", Option), ("ReSave", ReSave) })
            Level.Box(Level.Child(scene, "Collider_" + name, at), new Vector3(2, 1, 1));
        select = scene.AddComponent<Select>();
        select.Debug = debug;
        select.Lights = new[] { "Start", "Option", "ReSave" }.Select(light => Level.Child(scene, "Light" + light)).ToArray();
        select.UI = Level.Child(scene, "ConfirmUI");
        // Every light and the confirm UI start hidden, so the tests can check which of them a
        // hover or click turns on.
        foreach (var off in select.Lights.Append(select.UI)) off.SetActive(false);
        main = scene.AddComponent<MainSystem>();
        main.slider = Level.Child<Slider>(scene, "FrameRateSlider");
        main.text = Level.Child<Text>(scene, "FrameRateText");
        main.PathText = Level.Child<Text>(scene, "SkinPath");
        main.ButtonImage = new[] { Level.Child<Image>(scene, "WideButton"), Level.Child<Image>(scene, "SlimButton") };
        main.MeshData = new[] { Resources.Load<Mesh>("Mesh/steve_body"), Resources.Load<Mesh>("Mesh/steve_layer") };
        main.SlimMeshData = new[] { Resources.Load<Mesh>("Mesh/alex_body"), Resources.Load<Mesh>("Mesh/alex_layer") };
        scene.SetActive(true);
    }

    // A player found by tag "Player": the overworld's or the level's Steve with his two skinned layers.
    static SkinnedMeshRenderer[] Player<T>() where T : Component
    {
        // The player object stays inactive until its layers and script T are added, then it is
        // activated.
        var player = Level.Inactive("Steve", null, "Player", 10);
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        var layers = new[] { "Layer1", "Layer2" }.Select(layer => Level.Child<SkinnedMeshRenderer>(player, "SimplePlayer.Body." + layer)).ToArray();
        player.AddComponent<T>();
        player.SetActive(true);
        return layers;
    }

    static void MouseOver(Vector3 world) => Input.SetMousePosition(ScreenPointOf(world));

    // The first visit over "start" sets LevelNow 1 and saves it for the next start; a click loads that
    // level, or in Debug the select scene of the saved world.
    [Fact]
    public void Start_game_saves_the_first_visit_and_loads_the_level_or_the_chosen_world()
    {
        // The first hover over start is what saves LevelNow 1; the scene is then restarted to read
        // it back.
        Title();
        MouseOver(StartGame);
        Engine.Step();
        Assert.True(select.Lights[0].activeSelf);
        Engine.Reset();
        Title();
        Assert.Equal(1, setting.LevelNow);
        MouseOver(StartGame);
        // The click loads the build index in LevelNow, here 1.
        Click();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        setting.ToWhichScene = 1;
        setting.IsHardMode = true;
        // ToWhichScene and hard mode are saved so that the restarted title reads them back.
        setting.Save();
        Engine.Reset();
        Title(debug: true);
        MouseOver(StartGame);
        Assert.Equal((1, 1, true), (setting.LevelNow, setting.ToWhichScene, setting.IsHardMode));
        Click();
        // In Debug mode, the saved ToWhichScene 1 leads to the Select_Nether scene rather than a
        // level.
        Assert.Equal("Select_Nether", SceneManager.GetActiveScene().name);
    }

    // "options" opens the panel; the frame-rate label follows each band of the slider and Apply sets it;
    // once the panel is closed Apply changes nothing.
    [Fact]
    public void Options_open_label_and_apply_each_frame_rate_band_and_close()
    {
        Title();
        MouseOver(Option);
        Click();
        // IsSetting is set by the click itself; the panel appears only on the next frame.
        Assert.True(setting.IsSetting);
        Assert.True(select.Lights[1].activeSelf);
        Engine.Step();
        Assert.True(setting.SettingPanel.activeSelf);
        // Each slider value maps to a band with a label and a frame rate, for example 0.05 gives
        // 20 and 1 gives no limit (−1). The order makes every band's label different from the one
        // before.
        foreach (var (value, label, rate) in new[] { (0.8f, "120FPS", 120), (1f, "无限制", -1), (0.6f, "90FPS", 90),
                     (0.4f, "60FPS", 60), (0.2f, "30FPS", 30), (0.05f, "20FPS", 20) })
        {
            main.slider.value = value;
            Engine.Step();
            Assert.Equal(label, main.text.text);
            // Apply is what sets Application.targetFrameRate; moving the slider alone only changes
            // the label.
            main.Apply();
            Assert.Equal(rate, Application.targetFrameRate);
        }

        setting.CloseSetting();
        Engine.Step();
        Assert.False(setting.SettingPanel.activeSelf);
        main.slider.value = 0.8f;
        main.Apply();
        // After CloseSetting, Apply leaves the 20 set by the last band in place, even with the
        // slider at 0.8.
        Assert.Equal(20, Application.targetFrameRate);
    }

    // "reset save" asks first; ShutoffUI says no, Clean sets LevelNow 1 and clears the saves.
    [Fact]
    public void Reset_save_asks_then_clears_the_saves_or_is_called_off()
    {
        Title();
        // Both the Setting and the MainSystem saves are written so that Clean can be seen to
        // remove both.
        setting.LevelNow = 6;
        setting.Save();
        main.IsSlimerPlayer = true;
        main.SaveData();
        MouseOver(ReSave);
        Click();
        Assert.True(select.Lights[2].activeSelf);
        Assert.True(select.UI.activeSelf);
        // Saying no hides the UI and keeps LevelNow at 6.
        select.ShutoffUI();
        Assert.False(select.UI.activeSelf);
        Assert.Equal(6, setting.LevelNow);

        // The mouse still rests on ReSave, so a second click opens the confirm UI again.
        Click();
        Assert.True(select.UI.activeSelf);
        select.Clean();
        Assert.False(select.UI.activeSelf);
        Assert.Equal(1, setting.LevelNow);
        Assert.False(PlayerPrefs.HasKey("Setting") || PlayerPrefs.HasKey("MainSystem"));

        Engine.Reset();
        Title();
        Engine.Step();
        // With the saves cleared and no hover yet, LevelNow loads as 0; only a hover over start
        // sets it to 1.
        Assert.Equal(0, setting.LevelNow);
        Assert.False(main.IsSlimerPlayer);
    }

    static readonly byte[] Skin64x64 = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEAAAABACAYAAACqaXHeAAAAJ0lEQVR42u3BAQ0AAADCoPdPbQ43oAAAAAAAAAAAAAAAAAAAAIB3A0BAAAGveg7oAAAAAElFTkSuQmCC");
    static readonly byte[] Skin64x32 = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAEAAAAAgCAYAAACinX6EAAAAHklEQVR42u3BAQ0AAADCoPdPbQ8HFAAAAAAAAADwbiAgAAGwRW23AAAAAElFTkSuQmCC");

    /// <summary>
    /// Gives the width, height and filter of the layer's _MainTex texture, or null when it has none
    /// or it is not a Texture2D.
    /// </summary>
    static (int, int, FilterMode)? SkinOn(SkinnedMeshRenderer layer) =>
        layer.material.textures.TryGetValue("_MainTex", out var t) && t is Texture2D png ? (png.width, png.height, png.filterMode) : null;

    // MainSystem makes the skin folder and shows its path; skin/steve.png goes on the player's layers (none
    // while the file is not there); the slim or wide model is put on the player and kept for the next start.
    [Fact]
    public void Skin_file_and_slim_model_go_on_the_player_and_the_choice_is_kept()
    {
        Title();
        var steve = Player<Player_Steve>();
        Engine.Step();
        // The skin file is read from the skin folder under Application.dataPath.
        string skin = Application.dataPath + "/skin/steve.png";
        Assert.True(Directory.Exists(Application.dataPath + "/skin"));
        Assert.Equal("皮肤文件路径：" + skin, main.PathText.text);
        // No file yet means no texture on the layer, and the wide meshes are in place.
        Assert.Null(SkinOn(steve[0]));
        Assert.Equal(main.MeshData, steve.Select(layer => layer.sharedMesh));

        File.WriteAllBytes(skin, Skin64x64);
        // Switching to slim loads the file that now exists and swaps both layers to the slim
        // meshes.
        main.ChangeMeshSlim();
        Assert.Equal(main.SlimMeshData, steve.Select(layer => layer.sharedMesh));
        Assert.All(steve, layer => Assert.Equal((64, 64, FilterMode.Point), SkinOn(layer)));

        Engine.Reset();
        // A file of another size is written before the restart to show that the file is read again
        // at startup.
        File.WriteAllBytes(skin, Skin64x32);
        Title();
        var overworld = Player<OverWorld_STEVE>();
        Engine.Step();
        Assert.True(main.IsSlimerPlayer);
        // The slim choice was kept across the restart, and its button is shown green.
        Assert.Equal(Color.green, main.ButtonImage[1].color);
        Assert.Equal(main.SlimMeshData, overworld.Select(layer => layer.sharedMesh));
        Assert.Equal((64, 32, FilterMode.Point), SkinOn(overworld[1]));
        // ChangeMesh goes back to the wide meshes and marks the first button green.
        main.ChangeMesh();
        Assert.Equal(main.MeshData, overworld.Select(layer => layer.sharedMesh));
        Assert.Equal(Color.green, main.ButtonImage[0].color);
    }

    // The sliders set the volumes, the throttles open and close with time, the music changes track, and the
    // Nether's sounds play at random intervals.
    [Fact]
    public void Sound_volumes_throttles_music_and_nether_sounds()
    {
        // The sound test needs only the Always object, not the title scene.
        var sound = Level.Always().GetComponent<SoundManager>();
        var music = MusicManager.instance;
        music.MainTitle = Level.Child<AudioSource>(music.gameObject, "TitleMusic");
        var nether = Level.Child<EnvironmentSound>(new GameObject("Nether"), "Ambience");
        nether.NetherSound = Level.Clips("nether", 3);
        nether.time = 5;
        foreach (var (effects, tracks) in new[] { (0.6f, 0.3f), (0.2f, 0.9f) })
        {
            sound.sliderValue.value = effects;
            sound.SliderValueForMusic.value = tracks;
            Engine.Step();
            // The lower source plays at half the effects volume, for example 0.6 gives 0.3.
            Assert.Equal((effects, effects * 0.5f), (sound.audioSource.volume, sound.audioSource_lower.volume));
            // Every music source, including the title track, takes the music slider's value.
            Assert.All(music.audioSource.Append(music.MainTitle), track => Assert.Equal(tracks, track.volume));
        }

        // Every throttle starts closed and opens once its own delay has passed.
        Assert.False(sound.EatSoundCan || sound.PortalCan || sound.EnemyHurtCan || sound.EnderRoarCan || sound.EnemyIdleCan);
        Engine.Run(0.1f);
        // Between 0.1 s and 0.4 s the eat and hurt throttles are open but the portal one is not
        // yet.
        Assert.True(sound.EatSoundCan && sound.EnemyHurtCan);
        Assert.False(sound.PortalCan);
        Engine.Run(0.3f);
        Assert.True(sound.PortalCan);
        // Setting a timer to the current time closes its throttle on the next frame.
        sound.EnemyHurtTimer = sound.PortalTimer = Time.time;
        Engine.Step();
        Assert.False(sound.EnemyHurtCan || sound.PortalCan);
        // The effects source has played no one-shots so far.
        Assert.Empty(sound.audioSource.oneShots);
        Engine.Run(3.3f);
        Assert.False(sound.EnemyIdleCan);
        // Resetting the idle timer closes the idle throttle again; it reopens only after the later
        // wait.
        sound.EnemyIdleTimer = Time.time;
        Engine.Run(3.9f);
        Assert.False(sound.EnemyIdleCan);
        Engine.Run(5.3f);
        Assert.True(sound.EnemyIdleCan);
        // By now the Nether ambience has played between one and four sounds at its random
        // intervals.
        Assert.InRange(sound.audioSource.oneShots.Count, 1, 4);
        Engine.Run(15);
        Assert.False(sound.EnderRoarCan);
        Engine.Run(2.5f);
        Assert.True(sound.EnderRoarCan);
        sound.EnderManRoarTimer = Time.time;
        Engine.Step();
        Assert.False(sound.EnderRoarCan);
        Assert.InRange(sound.audioSource.oneShots.Count, 5, 10);
        // Every one-shot so far comes from the Nether's own clip list.
        Assert.All(sound.audioSource.oneShots, clip => Assert.Contains(clip, nether.NetherSound));

        var phase2 = Resources.Load<AudioClip>("Sound/wither_phase2");
        // ChangeMusic puts the new clip on the first source and starts playing it.
        music.ChangeMusic(phase2);
        Assert.Same(phase2, music.audioSource[0].clip);
        Assert.True(music.audioSource[0].isPlaying);
    }

    static Action<bool> Key(KeyCode key) => down => Input.SetKey(key, down);
    /// <summary>
    /// An axis is held at the value while down and put back to 0 on release.
    /// </summary>
    static Action<bool> Axis(string axis, float value) => down => Input.SetAxis(axis, down ? value : 0);

    // Holds an input for one frame: true when the flag is raised then and dropped the frame after.
    static bool Raises(Action<bool> hold, Func<bool> flag)
    {
        // Each phase lasts exactly one frame, so the flag is read after the press frame and again
        // after the release frame.
        hold(true);
        Engine.Step();
        bool raised = flag();
        hold(false);
        Engine.Step();
        return raised && !flag();
    }

    // Keys, axes and buttons become InputCenter's flags (pad use keeps ConnectJoyStick 10 s); the phone attack
    // button shows only in a started level; WhenSelectF hides while choosing; the hotbar and the joystick move.
    [Fact]
    public void Input_flags_pad_phone_button_hotbar_and_joystick()
    {
        Title();
        var input = InputCenter.instance;
        foreach (var (hold, flag) in new (Action<bool>, Func<bool>)[] { (Key(KeyCode.A), () => input.L), (Key(KeyCode.S), () => input.Down),
                     (Key(KeyCode.E), () => input.InputE), (Key(KeyCode.Escape), () => input.Esc),
                     (down => Input.SetMouseButton(0, down), () => input.MouseL), (down => Input.SetMouseButton(1, down), () => input.MouseR) })
            Assert.True(Raises(hold, flag));
        // Keyboard and mouse input does not count as pad use.
        Assert.False(input.ConnectJoyStick);
        // These axes and the joystick button do count as pad use, so ConnectJoyStick is turned on.
        foreach (var (hold, flag) in new (Action<bool>, Func<bool>)[] { (Axis("Horizontal", 0.8f), () => input.R), (Axis("Vertical", -1), () => input.Up),
                     (Axis("CrossVertical", -0.5f), () => input.JoystickDown), (Key(KeyCode.JoystickButton1), () => input.InputV) })
            Assert.True(Raises(hold, flag));
        Engine.Run(9.8f);
        // The flag stays on for about 10 s after the last pad input and is gone 0.3 s later.
        Assert.True(input.ConnectJoyStick);
        Engine.Run(0.3f);
        Assert.False(input.ConnectJoyStick);

        input.IsPhoneControll = true;
        var stick = Handler.instance;
        Engine.Step();
        // The phone attack button stays hidden on the title screen.
        Assert.False(input.InputButtonA.activeSelf);
        var level = Level.Build(3, "Level3");
        input.WhenSelectF = new[] { Level.Child(level.manager.gameObject, "HotbarUI"), Level.Child(level.manager.gameObject, "CardBar") };
        Engine.Step();
        // It also stays hidden in a level until GameStart.
        Assert.False(input.InputButtonA.activeSelf);
        level.cameraMove.GameStart();
        Engine.Step();
        Assert.True(input.InputButtonA.activeSelf);
        var attack = AttackButton.instance;
        // The phone attack button drives the same MouseR flag as the right mouse button.
        Assert.True(Raises(down => { if (down) attack.OnPointerDown(null); else attack.OnPointerUp(null); }, () => input.MouseR));
        // Each choosing state, whether a card, the shovel or the settings, hides the WhenSelectF
        // UI while it is on and shows it again once it is off.
        foreach (Action<bool> choose in new Action<bool>[] { on => level.plantCenter.IsSelect = on, on => Shovel.Instance.IsSelected = on, on => setting.IsSetting = on })
            Assert.True(Raises(choose, () => input.WhenSelectF.All(ui => !ui.activeSelf)) && input.WhenSelectF.All(ui => ui.activeSelf));

        var square = SelectSquare.Instance;
        // The hotbar moves without wrapping: Right at slot 8 stays at 8, and Left at slot 0 stays
        // at 0.
        foreach (var (move, count) in new (Action, int)[] { (input.Set6, 6), (input.Right, 7), (input.Set8, 8), (input.Right, 8),
                     (input.Left, 7), (input.Set0, 0), (input.Left, 0), (input.Set3, 3) })
        {
            move();
            Engine.Step();
            Assert.Equal(count, square.SelectCount);
        }

        // The joystick measures the drag from where it was pressed, (100, 100).
        stick.OnPointerDown(new PointerEventData { position = new Vector2(100, 100) });
        // A drag to (112, 84) is 20 long and passes through unchanged as (12, −16). A drag to
        // (100, 200) is 100 up and is cut to 40.
        foreach (var (to, offset) in new[] { (new Vector2(112, 84), new Vector2(12, -16)), (new Vector2(100, 200), new Vector2(0, 40)) })
        {
            stick.OnDrag(new PointerEventData { position = to });
            Assert.Equal((offset, (Vector3)offset), (stick.InputImport, stick.HandleTransform.localPosition));
        }
        // Releasing the stick puts its input back to zero.
        stick.OnPointerUp(null);
        Assert.Equal(Vector2.zero, stick.InputImport);
    }

    /// <summary>
    /// The sun turns at RotateSpeed 6, which the test below reads as 6 degrees per second. With
    /// IsRandomTime it starts from a random angle.
    /// </summary>
    static Transform Sun(bool randomTime)
    {
        var light = Level.Inactive("Lights");
        var sun = Level.Child(light, "SunLight");
        var manager = light.AddComponent<LightManager>();
        manager.RotateSpeed = 6;
        manager.IsRandomTime = randomTime;
        light.SetActive(true);
        return sun.transform;
    }

    // The "Always" object outlives a scene load and a second one, from coming back to the title, goes while the
    // kept one's parts answer; LightManager turns the sun, from a random start with IsRandomTime.
    [Fact]
    public void Always_object_lasts_alone_and_the_sun_turns()
    {
        Title();
        var always = setting.gameObject;
        Engine.Step();
        // Loading build index 1 destroys the title objects, including Select, while the Always
        // object survives the load.
        SceneManager.LoadSceneAsync(1);
        Engine.Step();
        Assert.True(select == null && always != null);
        var noon = Sun(false);
        var random = Sun(true);
        Engine.Run(1);
        Assert.Equal(6, noon.eulerAngles.x, 1);
        float apart = Vector3.Dot(noon.forward, random.forward);
        // The random sun starts away from the noon one, and the equal dot product a second later
        // shows that both turn at the same rate.
        Assert.True(apart < 0.999f);
        Engine.Run(1);
        Assert.Equal(12, noon.eulerAngles.x, 1);
        Assert.Equal(apart, Vector3.Dot(noon.forward, random.forward), 4);

        // Coming back to the title creates a second Always object, and it is gone after one frame.
        Title();
        Engine.Step();
        Assert.Equal(new[] { always }, GameObject.FindGameObjectsWithTag("Always"));
        MouseOver(Option); // the kept object's parts answer on the title
        Click();
        Input.SetKey(KeyCode.D, true);
        Engine.Step();
        // The kept object's settings panel and input both respond on the new title.
        Assert.True(always.transform.Find("SettingPanel").gameObject.activeSelf && InputCenter.instance.R);
    }
}

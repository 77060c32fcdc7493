// Scene 0 as the example host builds it, in place of the scene file Unity would load
// (../shared/SCENE.md): every object the game's components find by tag or name or reach through
// their public fields, with the values the inspector would hold. Art is blank: sprites and clips
// are named objects with no content.
using System;
using System.Linq;
using PelsaNia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register hands Build to SceneManager as scene 0. Build makes the objects, wires their fields and
/// stores the main components in the static properties that Host reads. Objects are made in an
/// order the game relies on: the GUI before the runner so that it updates first, and the runner
/// before the blade, the game wiring, the camera target and the tower, which all take its
/// transform. Prefabs sit under one inactive root, and obstacles are made inactive themselves, so
/// copies made from them start inactive too. Sizes are counted in tiles of 0.128 units, and a floor
/// is 38 tiles wide.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Layer of the floor pieces. The runner's ground mask 1 &lt;&lt; 8 is 256, and Host finds the
    /// floors below the runner by this layer.
    /// </summary>
    public const int GroundLayer = 8;
    public const float TileWidth = 0.128f;
    /// <summary>
    /// 38 × 0.128 = 4.864 units: the floor span measured from StartPos, and the blade's width.
    /// </summary>
    public const float FloorSize = 38 * TileWidth;

    public static GameManager Game { get; private set; }
    public static GuiManager Gui { get; private set; }
    public static AgentController Agent { get; private set; }
    public static Giotin Blade { get; private set; }
    public static TowerGen Tower { get; private set; }
    public static CameraFollow MainCamera { get; private set; }
    public static WeatherController Weather { get; private set; }

    public static void Register() => SceneManager.Register(0, Build);

    /// <summary>
    /// The parent is set after the components are added. The parent setter keeps local values, so a
    /// child starts at its parent's origin.
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Listing RectTransform makes the GameObject constructor give the object a RectTransform as
    /// its transform instead of a plain Transform.
    /// </summary>
    private static GameObject Ui(string name, Transform parent, params Type[] components) =>
        Make(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());

    /// <summary>
    /// An object that carries only a name, used for every sprite and clip field.
    /// </summary>
    private static T Named<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    private static void Build()
    {
        // Prefabs are children of one inactive object, so they never update or collide.
        var prefabs = Make("Prefabs", null);
        prefabs.SetActive(false);

        var gameManager = Make("GameManager", null, typeof(GameManager));
        gameManager.tag = "GameManager";
        // Game and the other static handles are replaced each time Build runs.
        Game = gameManager.GetComponent<GameManager>();

        var camera = Make("Main Camera", null, typeof(Camera), typeof(GUILayer), typeof(CameraFollow));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, -0.2f, -10);
        // Half the view height: the main camera shows 6 units vertically.
        camera.GetComponent<Camera>().orthographicSize = 3;
        MainCamera = camera.GetComponent<CameraFollow>();

        // The GUI updates before the runner, so the runner's own Update sees the on-screen
        // buttons' speed of this frame.
        BuildGui();

        var agent = Make("Agent", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource), typeof(AgentController), typeof(DebugObject));
        agent.tag = "Player";
        agent.transform.position = new Vector3(0, 0.3f);
        // The box is 0.3 tall, so its bottom edge is 0.15 below the centre, which is where
        // GroundCheck sits.
        agent.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.3f);
        var groundCheck = Make("GroundCheck", agent.transform);
        groundCheck.transform.localPosition = new Vector3(0, -0.15f);
        Agent = agent.GetComponent<AgentController>();
        Agent.JumpSfx = Named<AudioClip>("JumpSfx");
        Agent.RunSfx = Named<AudioClip>("RunSfx");
        Agent.DieSfx = Named<AudioClip>("DieSfx");
        Agent.StartSfx = Named<AudioClip>("StartSfx");
        Agent.MaxSpeed = 2;
        Agent.JumpForce = 160; // one press lifts it about half a floor
        Agent.StepTime = 0.3f;
        Agent.GroundCheck = groundCheck.transform;
        // Only bit 8 is set (value 256), so only the ground layer counts as ground.
        Agent.WhatIsGround = 1 << GroundLayer;
        agent.GetComponent<DebugObject>().InfoOffset = new Vector2(10, 0);
        // Inactive from the start, so tag lookups and FindObjectsOfType skip it until it is
        // activated.
        agent.SetActive(false);

        var blade = Make("Giotin", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource), typeof(Giotin));
        // Three units up, 2.7 above the runner's start at 0.3.
        blade.transform.position = new Vector3(0, 3);
        var bladeBox = blade.GetComponent<BoxCollider2D>();
        // As wide as a whole floor. It is a trigger and starts disabled on an inactive object.
        bladeBox.size = new Vector2(FloorSize, 0.2f);
        bladeBox.isTrigger = true;
        bladeBox.enabled = false;
        Blade = blade.GetComponent<Giotin>();
        Blade.AgentTrans = agent.transform;
        Blade.GioSpeed = 0.5f;
        Blade.GioStartTime = 3;
        Blade.FadeInSpeed = 1;
        Blade.MaxSfxVolume = 0.6f;
        blade.SetActive(false);

        Game.AgentTrans = agent.transform;
        // Gui is already set because BuildGui ran above. Building the GUI after this line would
        // leave GuiMan null.
        Game.GuiMan = Gui;
        Game.Agent = Agent;
        Game.Giotin = blade;
        Game.MaxDiamond = 3;
        Gui.GameMan = Game;

        var follow = MainCamera;
        follow.Target = agent.transform;
        follow.FollowShiftY = -0.5f;
        follow.LerpSpeed = 0.1f;
        follow.Decay = 0.5f;
        follow.Intensity = 0.05f;

        // The tower and the weather both take the agent's transform, so they are built after it.
        BuildTower(prefabs.transform, agent.transform);
        BuildWeather(agent.transform);

        var music = Make("Music", null, typeof(AudioSource), typeof(SingletonObject));
        music.GetComponent<AudioSource>().clip = Named<AudioClip>("Music");
    }

    private static void BuildGui()
    {
        var gui = Make("GUI", null, typeof(AudioSource), typeof(GuiManager));
        Gui = gui.GetComponent<GuiManager>();
        var root = gui.transform;

        // These local helpers give every text the same font size and every button the same image
        // wiring.
        Text MakeText(string name, Transform parent)
        {
            var text = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            text.fontSize = 20;
            return text;
        }
        Button MakeButton(string name, Transform parent)
        {
            var go = Ui(name, parent, typeof(Image), typeof(Button));
            // Wiring image explicitly lets the fields below take the sprite and image through
            // Button.image.
            go.GetComponent<Button>().image = go.GetComponent<Image>();
            return go.GetComponent<Button>();
        }

        Gui.PlaySprite = Named<Sprite>("PlaySprite");
        Gui.PauseSprite = Named<Sprite>("PauseSprite");
        Gui.AudioOnSprite = Named<Sprite>("AudioOnSprite");
        Gui.AudioOffSprite = Named<Sprite>("AudioOffSprite");
        Gui.GameJoltLeaderboard = Named<Sprite>("GameJoltLeaderboard");
        Gui.GameJoltAchievement = Named<Sprite>("GameJoltAchievement");
        Gui.GameJoltSignIn = Named<Sprite>("GameJoltSignIn");
        Gui.FreezeSfx = Named<AudioClip>("FreezeSfx");
        Gui.FreezeTimerSfx = Named<AudioClip>("FreezeTimerSfx");
        Gui.ButtonSfx = Named<AudioClip>("ButtonSfx");

        // Left active, unlike every other panel except GooglePlayPanel.
        Gui.TitleMenuButtons = Ui("TitleMenuButtons", root);
        var title = Gui.TitleMenuButtons.transform;
        var logo = Ui("Logo", title, typeof(Image), typeof(GuiPosTween));
        var logoTween = logo.GetComponent<GuiPosTween>();
        logoTween.GuiObj = logo.GetComponent<Image>();
        logoTween.StartPos = new Vector3(0, 300);
        logoTween.EndPos = new Vector3(0, 320);
        logoTween.Speed = 0.5f;
        MakeButton("StartButton", title);
        Gui.LeaderboardImage = MakeButton("LeaderboardButton", title).image;
        Gui.AchievementImage = MakeButton("AchievementButton", title).image;
        Gui.SignInImage = MakeButton("SignInButton", title).image;
        MakeButton("FullScreenButton", title);

        Gui.HiScoreText = MakeText("HiScoreText", root);
        Gui.ScoreText = MakeText("ScoreText", root);
        Gui.ScoreText.gameObject.SetActive(false);

        Gui.InGame = Ui("InGame", root);
        var inGame = Gui.InGame.transform;
        Gui.PlayButton = MakeButton("PlayButton", inGame);
        Gui.PlayButton.image.sprite = Gui.PauseSprite;
        Gui.MuteButton = MakeButton("MuteButton", inGame);
        Gui.MuteButton.image.sprite = Gui.AudioOnSprite;
        var bar = Ui("DiamondBar", inGame, typeof(Image), typeof(GuiColorTween));
        Gui.DiamondBar = bar.GetComponent<Image>();
        // Empty at first, since fillAmount runs from 0 to 1.
        Gui.DiamondBar.fillAmount = 0;
        Gui.BarAnim = bar.GetComponent<GuiColorTween>();
        Gui.BarAnim.GuiObj = Gui.DiamondBar;
        Gui.BarAnim.StartColor = new Color(1, 1, 1);
        Gui.BarAnim.EndColor = new Color(0.3f, 0.8f, 1);
        Gui.BarAnim.Speed = 4;
        Gui.BarAnim.enabled = false;
        Gui.FreezeTimeText = MakeText("FreezeTimeText", inGame);
        // The component is disabled but its object stays active, so Host's status line leaves this
        // text out until it is enabled.
        Gui.FreezeTimeText.enabled = false;
        Gui.MobileButtons = Ui("MobileButtons", inGame);
        // Host's 'touch left' and 'touch right' commands press these listeners directly.
        Gui.LeftButtonPointer = Ui("LeftButton", Gui.MobileButtons.transform, typeof(Image), typeof(PointerListener)).GetComponent<PointerListener>();
        Gui.RightButtonPointer = Ui("RightButton", Gui.MobileButtons.transform, typeof(Image), typeof(PointerListener)).GetComponent<PointerListener>();
        // No listener is kept for the jump button. Host's 'touch jump' calls Gui.JumpDown instead.
        MakeButton("JumpButton", Gui.MobileButtons.transform);
        // Deactivating InGame also takes MobileButtons, its child, out of activeInHierarchy.
        Gui.InGame.SetActive(false);

        Gui.SpikeWarning = Ui("SpikeWarning", root, typeof(Image), typeof(GuiAlphaTween));
        var blink = Gui.SpikeWarning.GetComponent<GuiAlphaTween>();
        blink.GuiObj = Gui.SpikeWarning.GetComponent<Image>();
        blink.Speed = 2;
        blink.Min = 0.3f;
        // A child of SpikeWarning, so it is hidden whenever the warning is.
        Gui.GiotinDistanceText = MakeText("GiotinDistanceText", Gui.SpikeWarning.transform);
        Gui.SpikeWarning.SetActive(false);

        Gui.CreditsObject = Ui("CreditsObject", root, typeof(Image));
        Gui.CreditsObject.SetActive(false);
        Gui.QuitGameWindow = Ui("QuitGameWindow", root, typeof(Image));
        MakeButton("QuitButton", Gui.QuitGameWindow.transform);
        MakeButton("ContinueButton", Gui.QuitGameWindow.transform);
        Gui.QuitGameWindow.SetActive(false);
        // Only its GameObject is kept, and Host lists it among the panels.
        Gui.TapToRestartButton = MakeButton("TapToRestartButton", root).gameObject;
        Gui.TapToRestartButton.SetActive(false);

        // Left active, like TitleMenuButtons.
        Gui.GooglePlayPanel = Ui("GooglePlayPanel", root, typeof(Image));
        Gui.GooglePlayToggle = Ui("GooglePlayToggle", Gui.GooglePlayPanel.transform, typeof(Toggle)).GetComponent<Toggle>();
        MakeButton("CloseButton", Gui.GooglePlayPanel.transform);
    }

    private static void BuildTower(Transform prefabs, Transform agent)
    {
        var tower = Make("TowerGen", null, typeof(TowerGen));
        Tower = tower.GetComponent<TowerGen>();
        var start = Make("StartPos", tower.transform);
        // At -4.864 / 2 = -2.432, so a full floor spans -2.432..2.432, centred on the runner's
        // starting x of 0.
        start.transform.position = new Vector3(-FloorSize / 2, 0);
        Tower.StartPos = start.transform;
        Tower.InitialTowerSize = 10;
        Tower.TowerGrowSize = 5;
        Tower.InitialGapSize = 10;
        Tower.Agent = agent;

        // Floor_n is n tiles wide, so FloorList[i] is i + 1 tiles: Floor_5 is 0.64 × 0.128. The
        // widest, Floor_34, is 4.352 units.
        Tower.FloorList = Enumerable.Range(1, 34).Select(n =>
        {
            var floor = Make("Floor_" + n, prefabs, typeof(SpriteRenderer), typeof(BoxCollider2D));
            floor.layer = GroundLayer;
            floor.GetComponent<BoxCollider2D>().size = new Vector2(n * TileWidth, TileWidth);
            return floor;
        }).ToArray();

        Tower.SideWall = Make("SideWall", prefabs, typeof(SpriteRenderer), typeof(BoxCollider2D));
        Tower.SideWall.GetComponent<BoxCollider2D>().size = new Vector2(TileWidth, 1.02f);
        Tower.FloorBack = Enumerable.Range(1, 3).Select(n => Make("FloorBack_" + n, prefabs, typeof(SpriteRenderer))).ToArray();

        GameObject Obstacle(string name, params Type[] components)
        {
            // Every obstacle gets these four components before its own, with a box 0.2 units
            // square.
            var go = Make(name, prefabs, new[] { typeof(SpriteRenderer), typeof(AudioSource), typeof(Rigidbody2D), typeof(BoxCollider2D) }.Concat(components).ToArray());
            var box = go.GetComponent<BoxCollider2D>();
            box.size = new Vector2(0.2f, 0.2f);
            box.offset = new Vector2(0, 0.17f); // just above the floor line it is placed on
            // Instantiate keeps the active state, so each copy of an obstacle also starts
            // inactive.
            go.SetActive(false);
            return go;
        }

        var plain = Obstacle("Box", typeof(Box));
        plain.tag = "Box";
        plain.GetComponent<Box>().BoxSfx = Named<AudioClip>("BoxSfx");
        var dust = Make("Dust", plain.transform, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken));
        dust.GetComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        dust.SetActive(false);

        var explosive = Obstacle("ExplosiveBox", typeof(Box));
        explosive.tag = "Box";
        explosive.GetComponent<Box>().BoxSfx = Named<AudioClip>("BoxSfx");
        explosive.GetComponent<Box>().ExplosionSfx = Named<AudioClip>("ExplosionSfx");
        var explosion = Make("Explosion", explosive.transform, typeof(ParticleSystem), typeof(CFX_ShurikenThreadFix), typeof(CFX_AutodestructWhenNoChildren));
        var flash = Make("Flash", explosion.transform, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken), typeof(CFX_AutoRotate));
        flash.GetComponent<CFX_AutoRotate>().rotation = new Vector3(0, 0, 90);
        Make("Smoke", explosion.transform, typeof(ParticleSystem), typeof(CFX_AutoDestructShuriken)).GetComponent<ParticleSystem>().duration = 1.5f;
        explosion.SetActive(false);

        var crystal = Obstacle("Crystal", typeof(Animator), typeof(Crystal));
        crystal.GetComponent<AudioSource>().clip = Named<AudioClip>("CrystalSfx");
        crystal.GetComponent<BoxCollider2D>().size = new Vector2(0.15f, 0.15f);
        // Offset and size keep the crystal's bottom edge where a box's is: 0.145 - 0.075 = 0.07
        // and 0.17 - 0.1 = 0.07.
        crystal.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0.145f);

        Tower.Obstacles = new[] { plain, explosive, crystal };
    }

    private static void BuildWeather(Transform agent)
    {
        var sky = Make("Weather Camera", null, typeof(Camera), typeof(WeatherController));
        var skyCamera = sky.GetComponent<Camera>();
        // Lower depth draws first, so this camera's sky lies behind cameras of greater depth.
        skyCamera.depth = -1;
        skyCamera.backgroundColor = new Color(0.4f, 0.6f, 0.9f);
        Weather = sky.GetComponent<WeatherController>();
        Weather.AgentTrans = agent;
        Weather.CloudShiftFactor = 0.2f;
        Weather.Clouds = Make("Clouds", sky.transform).transform;
        // Placed under Clouds, so the tornado moves with the Clouds transform.
        Make("Tornado", Weather.Clouds, typeof(SpriteRenderer), typeof(RotateTornado)).transform.localPosition = new Vector3(-1.5f, 3);
        Make("Moon", sky.transform, typeof(SpriteRenderer), typeof(RotateObject)).transform.localPosition = new Vector3(1.5f, 3);
        Make("Bird", sky.transform, typeof(SpriteRenderer), typeof(TranslateObject)).transform.localPosition = new Vector3(0, 2);
        Weather.Lightning = Make("Lightning", sky.transform, typeof(Light), typeof(FadeLight));
        Weather.Lightning.GetComponent<FadeLight>().lightToDim = Weather.Lightning.GetComponent<Light>();
        Weather.Lightning.SetActive(false);
    }
}

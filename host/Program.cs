// Does Unity's part for the scripts in src/: builds the scene that the editor would hold (objects,
// prefabs and inspector values), loads the data assets, runs frames, turns typed commands into
// touches and button clicks, and prints the screen to standard output.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    const string Help = "commands: up, down, left, right, tap, retry, skip, sound";

    /// <summary>
    /// Root that Add puts objects under by default; it stays inactive while BuildScene fills it, so
    /// no Awake runs before every inspector value is set.
    /// </summary>
    static GameObject scene;
    static GameManager game;
    static Ball ball;
    static SoundManager sound;
    static Button retry, skip, soundButton;

    static void Main()
    {
        BuildScene();
        // The opening pass has no command; it just runs frames and prints the screen under the
        // name start.
        Play(null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Play(line.Trim());
        }
    }

    /// <summary>Acts on one command, runs three simulated seconds of frames, prints the screen.</summary>
    static void Play(string command)
    {
        // An unknown command prints the help and returns before any frame runs, so simulated time
        // does not move.
        switch (command)
        {
            case null:
                break;
            case "up": Drag(new Vector3(0, 200, 0)); break;
            case "down": Drag(new Vector3(0, -200, 0)); break;
            case "left": Drag(new Vector3(-200, 0, 0)); break;
            case "right": Drag(new Vector3(200, 0, 0)); break;
            case "tap":
                // While the tap-to-next button shows, the tap clicks it; otherwise it is a press
                // and release at one point.
                if (game.btnTapToNext.gameObject.activeInHierarchy)
                {
                    Click(game.btnTapToNext);
                }
                else
                {
                    Drag(Vector3.zero);
                }
                break;
            case "retry": Click(retry); break;
            case "skip": Click(skip); break;
            case "sound": Click(soundButton); break;
            default: Console.WriteLine(Help); return;
        }
        // 180 frames at the fixed 1/60 second are three simulated seconds, counted after the two
        // frames a drag or click has already run.
        for (int i = 0; i < 180; i++)
        {
            EngineLoop.RunFrame();
        }
        PrintScreen(command ?? "start");
    }

    static void Drag(Vector3 by)
    {
        // The press and the release each get their own frame, so scripts see them on separate
        // frames; a zero offset is a tap in place.
        var from = new Vector3(540, 960, 0);
        Input.Press(from);
        EngineLoop.RunFrame();
        Input.Release(from + by);
        EngineLoop.RunFrame();
    }

    /// <summary>Press and release over the button, then its click, as Unity's event system does.</summary>
    static void Click(Button button)
    {
        // A hidden button gets a note instead of a click, yet Play still runs its frames and
        // prints the screen.
        if (!button.gameObject.activeInHierarchy)
        {
            Console.WriteLine("(" + button.name + " is not on the screen)");
            return;
        }
        // The press and release happen with the pointer marked as over UI, as over a real button,
        // and the mark is cleared after the listeners run.
        EventSystem.current.pointerOverUI = true;
        Drag(Vector3.zero);
        button.onClick.Invoke();
        EventSystem.current.pointerOverUI = false;
    }

    static void PrintScreen(string command)
    {
        Console.WriteLine("==== after " + command);
        Console.WriteLine(game.txtLevel.text);
        if (game.btnTapToNext.gameObject.activeInHierarchy)
        {
            Console.WriteLine("[" + game.txtTapToNext.text + "]");
        }
        // Only objects active in the hierarchy are named, so an icon under a hidden sound button
        // is left out even when its own flag is set.
        var shown = new[] { game.goThanks, game.goTutorial, game.goClearFX, game.goBtnRetry, game.goBtnShowAdForSkip, game.goBtnSound, game.goSoundOn, game.goSoundOff }
            .Where(o => o.activeInHierarchy).Select(o => o.name).ToList();
        if (game.goTutorial.activeInHierarchy)
        {
            shown.Add(FormattableString.Invariant($"finger y {game.trFinger.localPosition.y:F2}"));
        }
        Console.WriteLine("shows: " + string.Join(", ", shown));
        Console.WriteLine("music: " + (sound.sourceBGM.isPlaying ? "playing" : "stopped") + "; banner: " + (BannerView.OnScreen ? "up" : "down"));

        // Only active objects are found, so the Tile template under the inactive Prefabs holder is
        // not counted.
        var tiles = UnityEngine.Object.FindObjectsOfType<TileScript>();
        Console.WriteLine(tiles.Length == 0 ? "board: none" : "board: # obstacle, . open, * painted, O ball; painted "
            + tiles.Count(t => t.IsPainted) + " of " + tiles.Count(t => t.IsOpen));
        if (tiles.Length > 0)
        {
            // Cells are offsets from the lowest x and y, rounded: tiles at x -2.5, -1.5 and -0.5
            // give columns 0, 1 and 2 and a width of 3.
            float left = tiles.Min(t => t.transform.position.x), bottom = tiles.Min(t => t.transform.position.y);
            int Column(Vector3 at) => (int)Math.Round(at.x - left);
            int Row(Vector3 at) => (int)Math.Round(at.y - bottom);
            int width = tiles.Max(t => Column(t.transform.position)) + 1;
            // Highest row first, so a greater y prints higher.
            for (int row = tiles.Max(t => Row(t.transform.position)); row >= 0; row--)
            {
                var cells = new char[width];
                foreach (TileScript tile in tiles.Where(t => Row(t.transform.position) == row))
                {
                    cells[Column(tile.transform.position)] = !tile.IsOpen ? '#' : tile.IsPainted ? '*' : '.';
                }
                if (ball.gameObject.activeInHierarchy && Row(ball.transform.position) == row)
                {
                    cells[Column(ball.transform.position)] = 'O';
                }
                Console.WriteLine("  " + string.Join(" ", cells));
            }
        }

        var pixels = UnityEngine.Object.FindObjectsOfType<Pixel>();
        // A pixel counts as covered while its Cover child is active; each index is listed once, in
        // order.
        var covered = pixels.Where(p => p.renderer.gameObject.activeSelf).Select(p => p.Index).Distinct().OrderBy(i => i);
        Transform picture = game.pixelArtManager.transform;
        Console.WriteLine("picture: blocks 0-" + pixels.Max(p => p.Index) + ", covered: " + string.Join(" ", covered)
            + "; at " + picture.position + " scale " + picture.localScale);
    }

    /// <summary>What the game's scene holds, with the inspector's values; prefabs under an inactive holder.</summary>
    static void BuildScene()
    {
        scene = new GameObject("Scene");
        scene.SetActive(false);
        // Kept inactive and outside the scene, so templates never wake or update; Instantiate
        // wakes only the copies.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        // Activation wakes the scene's children in the order they are added here, so this is also
        // their Awake order.
        Add<DataManager>("DataManager").globalData = Load<GlobalDataAssets>("GlobalData");
        sound = Add<SoundManager>("SoundManager");
        sound.sourceBGM = Add<AudioSource>("Music");
        sound.sourceBGM.clip = new AudioClip { name = "music" };
        sound.sourceFX = Add<AudioSource>("Effects");
        sound.clipMove = new AudioClip { name = "move" };
        sound.clipClear = new AudioClip { name = "clear" };
        Add<EventSystem>("EventSystem");

        var tile = Add<TileScript>("Tile", prefabs.transform);
        // Instantiate remaps references into the template onto each copy's own components, so a
        // tile copy gets its own renderer in this field.
        Set(tile, "sprite", tile.gameObject.AddComponent<SpriteRenderer>());
        // With the ball's 0.8 box at unit scale, overlap in x or y needs centres less than (1 +
        // 0.8) / 2 = 0.9 apart, so a ball centred on a tile of a unit grid touches that tile
        // alone; the depth of 20 lets z differ by up to 10.4.
        tile.gameObject.AddComponent<Collider>().size = new Vector3(1, 1, 20);
        var cube = Add<Obstacle>("Cube", prefabs.transform);
        cube.renderer = cube.gameObject.AddComponent<MeshRenderer>();
        var pixel = Add<Pixel>("Pixel", prefabs.transform);
        pixel.gameObject.AddComponent<MeshRenderer>();
        // renderer points at the Cover child, not at the pixel's own MeshRenderer; PrintScreen
        // reads that child's active flag.
        pixel.renderer = Add<SpriteRenderer>("Cover", pixel.transform);

        var tileManager = Add<TileManager>("TileManager");
        tileManager.tilePrefab = tile.gameObject;
        tileManager.prefabCube = cube.gameObject;
        ball = Add<Ball>("Ball");
        ball.gameObject.tag = "Ball";
        ball.renderer = ball.gameObject.AddComponent<MeshRenderer>();
        ball.gameObject.AddComponent<Collider>().size = new Vector3(0.8f, 0.8f, 0.8f);
        ball.maxSpeed = 0.5f;
        var pixelArt = Add<PixelArtManager>("PixelArt");
        pixelArt.prefabPixel = pixel.gameObject;

        game = Add<GameManager>("GameManager");
        Set(game, "tileManager", tileManager);
        Set(game, "ball", ball);
        game.stageData = Load<StageDataAssets>("StageData");
        game.levelData = Load<LevelDataAssets>("LevelData");
        game.pixelArtManager = pixelArt;
        Transform canvas = new GameObject("Canvas").transform;
        canvas.parent = scene.transform;
        game.txtLevel = Add<Text>("level", canvas);
        game.btnTapToNext = Add<Button>("tap to next", canvas);
        game.txtTapToNext = Add<Text>("text", game.btnTapToNext.transform);
        game.goThanks = Add<Text>("thanks", canvas).gameObject;
        retry = Add<Button>("retry button", canvas);
        retry.onClick.AddListener(game.OnClickRetry);
        game.goBtnRetry = retry.gameObject;
        skip = Add<Button>("skip button", canvas);
        skip.onClick.AddListener(game.OnClickAdClear);
        game.goBtnShowAdForSkip = skip.gameObject;
        soundButton = Add<Button>("sound button", canvas);
        soundButton.onClick.AddListener(game.OnClickSoundButton);
        game.goBtnSound = soundButton.gameObject;
        // Bare objects with only a Transform; the printout reads their active flags.
        game.goSoundOn = new GameObject("sound-on icon");
        game.goSoundOn.transform.parent = soundButton.transform;
        game.goSoundOff = new GameObject("sound-off icon");
        game.goSoundOff.transform.parent = soundButton.transform;
        game.goTutorial = new GameObject("tutorial");
        game.goTutorial.transform.parent = canvas;
        game.trFinger = new GameObject("finger").transform;
        game.trFinger.parent = game.goTutorial.transform;
        game.trFinger.localPosition = new Vector3(0, -100, 0);
        game.goClearFX = new GameObject("clear FX");
        game.goClearFX.transform.parent = scene.transform;
        // The borders have no parent, so they sit at the root outside the scene holder.
        game.trBorderTop = new GameObject("border top").transform;
        game.trBorderBottom = new GameObject("border bottom").transform;
        game.trBorderLeft = new GameObject("border left").transform;
        game.trBorderRight = new GameObject("border right").transform;

        // Activating the root runs Awake on every behaviour under it, depth first in the order
        // added; Start comes on the first frame.
        scene.SetActive(true);
    }

    /// <summary>
    /// The Awake that AddComponent would run is held back while the scene or Prefabs holder is
    /// inactive.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent ?? scene.transform;
        return gameObject.AddComponent<T>();
    }

    /// <summary>Sets a private [SerializeField] field, as Unity's scene loader does.</summary>
    static void Set(object target, string field, object value)
    {
        // Only fields the runtime type can see are found: a private field of a base class, or a
        // wrong name, gives null and the call throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static T Load<T>(string asset)
    {
        return JsonUtility.FromJson<T>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", asset + ".json")));
    }
}

// Builds each scene's objects as the Unity scenes would (GameObjects, components and the
// Inspector's values) and runs its frames on the stand-in in stubs/. The tests reuse it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Helpers shared by both scene builders and the tests. Each one makes a GameObject and adds its
/// components in the order the scripts need.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Seconds per frame. The physics step moves each Rigidbody2D by its velocity times this, so a
    /// velocity of -2 moves an object 0.2 to the left each frame.
    /// </summary>
    public const float TimeStep = 0.1f;

    // ParameterControl with the menu's two choices, and the other controls both scenes hold.
    public static GameObject Controls(int perso, int level)
    {
        // Loading a scene ends the last scene's objects, so each scene makes its own controls.
        // Their Awake runs inside AddComponent, before the menu choices below are set.
        GameObject controls = new GameObject("Controls");
        ParameterControl parameters = controls.AddComponent<ParameterControl>();
        // These are set after Awake but before the first frame, so the scripts' Start sees the
        // chosen values.
        parameters.choosenPersoIndex = perso;
        parameters.choosenLevelIndex = level;
        controls.AddComponent<PersoInfo>();
        controls.AddComponent<LanguageControl>();
        controls.AddComponent<ClassInfo>();
        return controls;
    }

    public static GameObject MainCamera()
    {
        // The MainCamera tag lets Camera.main find this object while it is active.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        return camera;
    }

    public static SpriteRenderer SpriteObject(string name, float width, float height)
    {
        GameObject go = new GameObject(name);
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        renderer.sprite = new Sprite(name, width, height);
        return renderer;
    }

    public static T UiObject<T>(string name, GameObject parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        // With no parent the object stays at the root. With one, hiding the parent hides it
        // through activeInHierarchy.
        go.transform.parent = parent?.transform;
        return go.AddComponent<T>();
    }

    public static Sprite SkinSprite(int skin, string name)
    {
        // Looks in the folder of the skin at that index. First throws when no sprite there has the
        // name, and a bad index throws too.
        return Resources.LoadAll<Sprite>("Sprites/Personnage/" + PersoInfo.instance.skinNameList[skin]).First(s => s.name == name);
    }

    // The skin whose art holds this sprite.
    public static string SkinOf(Sprite sprite)
    {
        // Contains matches the sprite by reference. This works because Resources returns the same
        // sprite objects for the same path each time. First throws when no skin holds the sprite.
        return PersoInfo.instance.skinNameList.First(s => Resources.LoadAll<Sprite>("Sprites/Personnage/" + s).Contains(sprite));
    }
}

public class MenuScene
{
    public SpriteRenderer Background;
    public SpriteRenderer Title;
    public TextMesh TitleText;
    public AnimeEarth Earth;
    public Image Character;
    public ClickSound Sounds;

    // Scene 0
    public static MenuScene Build(int perso, int level)
    {
        SceneManager.LoadScene(0);
        MenuScene menu = new MenuScene();
        // The returned object is not kept, because the scripts reach these controls through their
        // static instances.
        Scenes.Controls(perso, level);
        Scenes.MainCamera();

        menu.Background = Scenes.SpriteObject("menu_background", 10.24f, 7.68f);
        menu.Background.gameObject.AddComponent<RescaleSprite>();

        menu.Title = Scenes.SpriteObject("title", 6f, 2f);
        // The child text renderer below starts at layer 0 and order 0. Any other values printed
        // for it come from the scripts at run time.
        menu.Title.sortingLayerID = 2;
        menu.Title.sortingOrder = 5;
        GameObject text = new GameObject("title_text");
        text.transform.parent = menu.Title.transform;
        text.AddComponent<Renderer>();
        menu.TitleText = text.AddComponent<TextMesh>();
        menu.TitleText.text = "Title";
        text.AddComponent<SpriteText>();

        GameObject earth = new GameObject("Earth");
        // Animator goes on first. AddComponent runs Awake at once, so a script's Awake only finds
        // components added before it.
        earth.AddComponent<Animator>();
        menu.Earth = earth.AddComponent<AnimeEarth>();

        GameObject character = new GameObject("Personnage");
        menu.Character = character.AddComponent<Image>();
        // The image starts on skin 0's run_0 whatever character was chosen. ReSkinPersonnage is
        // added after it.
        menu.Character.sprite = Scenes.SkinSprite(0, "run_0");
        character.AddComponent<SpriteRenderer>();
        character.AddComponent<ReSkinPersonnage>();

        // The clips are set after ClickSound's Awake and before its Start.
        menu.Sounds = new GameObject("Sounds").AddComponent<ClickSound>();
        menu.Sounds.buttonSound = new AudioClip("button");
        menu.Sounds.buttonNokSound = new AudioClip("button_nok");
        menu.Sounds.PersoBoyShoutSound = new AudioClip("boy_shout");
        menu.Sounds.PersoGirlShoutSound = new AudioClip("girl_shout");
        return menu;
    }
}

public class GameScene
{
    public GameObject Camera;
    public SpriteRenderer Character;
    public Sprite RunFrame;
    /// <summary>
    /// Every tile made by Tile, in creation order: BackgroundInit first, then two per layer.
    /// </summary>
    public List<GameObject> Tiles = new List<GameObject>();
    private int answers;

    // Scene 1
    public static GameScene Build(int perso, int level)
    {
        SceneManager.LoadScene(1);
        GameScene scene = new GameScene();
        scene.Camera = Scenes.MainCamera();
        // The Rigidbody2D lets the physics step move the camera. The tests see it start one
        // BackgroundInit width left of zero and move right during the intro.
        scene.Camera.AddComponent<Rigidbody2D>();

        GameObject controls = Scenes.Controls(perso, level);
        controls.AddComponent<OperationControl>();
        // GameControl goes on last, so its Awake runs after the other controls have set their
        // instances. Its fields below are filled before its Start.
        GameControl game = controls.AddComponent<GameControl>();
        game.MainCamera = scene.Camera;
        game.GameMusic = Scenes.UiObject<AudioSource>("GameMusic");
        game.GameMusic.gameObject.AddComponent<Animator>();
        game.scoreText = Scenes.UiObject<Text>("ScoreText");
        game.highScoreText = Scenes.UiObject<Text>("HighScoreText");
        game.initText = Scenes.UiObject<Text>("InitText");
        game.LifePanel = new GameObject("LifePanel");
        // Five life images, Life1 to Life5, go under LifePanel. Hiding the panel hides them
        // through activeInHierarchy, while each image's activeSelf stays as it was.
        game.lifeImage = Enumerable.Range(1, 5).Select(i => Scenes.UiObject<Image>("Life" + i, game.LifePanel)).ToArray();
        game.BonusBar = new GameObject("BonusBar");
        game.PanelGameOver = new GameObject("PanelGameOver");
        game.PGOTextClass = Scenes.UiObject<Text>("PGOTextClass", game.PanelGameOver);
        game.PGOTextScore = Scenes.UiObject<Text>("PGOTextScore", game.PanelGameOver);
        game.PGOTextAnswers = Scenes.UiObject<Text>("PGOTextAnswers", game.PanelGameOver);
        // Starting inactive keeps the three texts under the panel hidden until the panel is shown.
        game.PanelGameOver.SetActive(false);
        game.ButtonPause = Scenes.UiObject<Button>("ButtonPause");
        game.ButtonMute = Scenes.UiObject<Button>("ButtonMute");
        game.CanvScale = Scenes.UiObject<CanvasScaler>("Canvas");
        game.CanvScale.referenceResolution = new Vector2(1920, 1080);
        // nbSpriteMax x 2 x factor must be a whole number (RepeatingBackground)
        game.layersSpeed = new[] { 0.5f, 0.75f, 1f, 1.25f, 1.5f, 1.75f, 2f };
        // Two 19.2 by 10.8 sprites per layer, named _0 and _1. A tile shows _0 first and _1 after
        // its first wrap.
        Sprite[] List(string name) => new[] { new Sprite(name + "_0", 19.2f, 10.8f), new Sprite(name + "_1", 19.2f, 10.8f) };
        game.background1List = List("background1");
        game.background2List = List("background2");
        game.background3List = List("background3");
        game.background4List = List("background4");
        game.background6List = List("background6");
        game.background7List = List("background7");
        game.foregroundList = List("foreground");
        // With 3, Answer gives a level step every third answer. The tests see each foreground wrap
        // multiply the speed by 1.05, and the fifth wrap give 1.1 times the starting speed
        // instead.
        game.NbOpByLevel = 3;
        game.coeffSpeedByOperation = 1.05f;
        game.coeffSpeedByLevel = 1.1f;
        scene.Camera.AddComponent<ScrollingObject>();

        // The BackgroundInit tile sits at x = 0, and the camera starts one of its widths to the
        // left.
        scene.Tile("BackgroundInit", "background1", 0, new Sprite("background_init", 19.2f, 10.8f));
        List<GameObject> obstacles = new List<GameObject>();
        string[] tags = { "BackgroundLayer1", "BackgroundLayer2", "BackgroundLayer3", "BackgroundLayer4", "BackgroundLayer6", "BackgroundLayer7", "Foreground" };
        Sprite[][] lists = { game.background1List, game.background2List, game.background3List, game.background4List, game.background6List, game.background7List, game.foregroundList };
        // Two tiles per layer, at x = 0 and x = 19.2, one sprite width apart, both starting on the
        // list's first sprite. With BackgroundInit that makes fifteen tiles.
        for (int layer = 0; layer < tags.Length; layer++)
        {
            for (int i = 0; i < 2; i++)
            {
                GameObject tile = scene.Tile(tags[layer], tags[layer] + " " + i, i * 19.2f, lists[layer][0]);
                if (tags[layer] == "BackgroundLayer7")
                {
                    // The School child starts hidden. The tests see it shown on a layer-7 tile
                    // after GameOver.
                    scene.Child(tile, "School").SetActive(false);
                }
                else if (tags[layer] == "Foreground")
                {
                    GameObject obstacle = scene.Child(tile, "Obstacle");
                    // Obstacles get a 3D Rigidbody rather than a Rigidbody2D, so the physics step
                    // leaves them where their tile carries them.
                    obstacle.AddComponent<Rigidbody>();
                    obstacles.Add(obstacle);
                }
            }
        }
        game.obstacleList = obstacles.ToArray();

        GameObject character = new GameObject("Personnage");
        scene.RunFrame = Scenes.SkinSprite(0, "run_0");
        scene.Character = character.AddComponent<SpriteRenderer>();
        scene.Character.sprite = scene.RunFrame;
        character.AddComponent<ReSkinPersonnage>();
        return scene;
    }

    private GameObject Tile(string tag, string name, float x, Sprite sprite)
    {
        // SpriteRenderer goes on before the scripts so their Awake can find it. The Rigidbody2D is
        // what the physics step moves.
        GameObject tile = new GameObject(name) { tag = tag };
        tile.transform.position = new Vector3(x, 0, 0);
        tile.AddComponent<SpriteRenderer>().sprite = sprite;
        tile.AddComponent<Rigidbody2D>();
        tile.AddComponent<ScrollingObject>();
        tile.AddComponent<RepeatingBackground>();
        Tiles.Add(tile);
        return tile;
    }

    private GameObject Child(GameObject tile, string tag)
    {
        GameObject child = new GameObject(tag) { tag = tag };
        // The child is placed 4 to the right of and 3 below the tile, then parented. Parenting
        // does not move it, but each later move of the tile carries it by the same amount.
        child.transform.position = tile.transform.position + new Vector3(4, -3, 0);
        child.transform.parent = tile.transform;
        return child;
    }

    public GameObject[] Layer(string tag)
    {
        // Returns the tiles with that tag in creation order. A tag with no tiles gives an empty
        // array.
        return Tiles.Where(t => t.tag == tag).ToArray();
    }

    public void Frame()
    {
        // The run frame comes back each frame, as the character's animation would put it.
        Character.sprite = RunFrame;
        Engine.RunFrame(Scenes.TimeStep);
    }

    public void RunUntil(Func<bool> done)
    {
        // Checks before each frame, so no frame runs when done is already true. 100000 frames is
        // 10000 seconds of game time at 0.1.
        for (int frames = 0; !done(); frames++)
        {
            if (frames == 100000) throw new TimeoutException("the scene never got there");
            Frame();
        }
    }

    public void RunUntilForegroundWraps()
    {
        // A wrap shows as a tile whose x grew since the last check, because scrolling otherwise
        // moves tiles left. At zero speed no x grows, and RunUntil times out.
        GameObject[] foreground = Layer("Foreground");
        float[] last = foreground.Select(t => t.transform.position.x).ToArray();
        RunUntil(() =>
        {
            float[] now = foreground.Select(t => t.transform.position.x).ToArray();
            bool wrapped = now.Where((x, i) => x > last[i]).Any();
            last = now;
            return wrapped;
        });
    }

    // One answer, as the question and player code would give it.
    public void Answer(bool good)
    {
        // Order of steps: score or life first, then the speed doubled for exactly one foreground
        // wrap and restored, then the level step.
        OperationControl.instance.UpdateAnswerScore(good);
        if (good)
        {
            GameControl.instance.UpdateScore(100);
        }
        else
        {
            // The tests see (true, false) take one life image away.
            GameControl.instance.UpdateLife(true, false);
        }
        // The tests see true double every layer's velocity until the call with false restores it.
        GameControl.instance.IncreaseSpeedAfterAns(true);
        RunUntilForegroundWraps();
        GameControl.instance.IncreaseSpeedAfterAns(false);
        answers++;
        if (answers % GameControl.instance.NbOpByLevel == 0)
        {
            GameControl.instance.IncreaseLevel();
        }
    }
}

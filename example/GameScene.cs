/*
 * Builds every object of the game's one scene in code and returns the eight parentless objects
 * that the caller loads as its roots. Roots lays out the canvas panels, binds button listeners to
 * the controllers it creates, fills the word lists and builds the eleven exercises in menu order.
 * Each exercise has a builder method that adds its quest component and sets its inspector values.
 * The builders share Item, Intro, Colour and Obj, and all sprites and clips come from two
 * per-instance caches, so each name yields one shared placeholder asset. Exercise roots, falling
 * items, lights, cars and word prefabs get no parent and are reached only through the fields that
 * hold them.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Builds the scene that Unity would load (../shared/scene.md): objects, components, inspector values
/// and the button listeners set in the editor. Art is blank: sprites and clips are named placeholders.
/// The scene sets no ISBN.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Each list names the sprites, clips and introduction words of exercises: School serves
    /// exercise 1, Colours2 exercises 2 and 3, Colours6 exercises 6 and 7, and the other lists 8,
    /// 9, 10 and 11 in turn.
    /// </summary>
    static readonly string[] School = { "Book", "Ruler", "Rubber", "Pen", "Notebook", "Pencil" };
    static readonly string[] Colours2 = { "Yellow", "Red", "Green", "Brown", "Pink", "Blue", "Black", "White", "Orange" };
    static readonly string[] Colours6 = { "Yellow", "Red", "Green", "Brown", "Pink", "Blue", "Black", "Purple", "Orange" };
    static readonly string[] Autumn8 = { "Umbrella", "Apple", "Pear", "Toadstool", "Hedgehog" };
    static readonly string[] Autumn9 = { "Acorn", "Plum", "Squirrel", "Leaf", "Rowan" };
    static readonly string[] Halloween = { "Bat", "Ghost", "Pumpkin", "Scarecrow", "Skeleton", "Spider", "Witch" };
    static readonly string[] Animals = { "Snake", "Frog", "Spider", "Bat", "Topdole", "Plum", "Apple", "Pear", "Pumpkin" };

    /// <summary>
    /// Polish text for the introduction cards; Intro falls back to the English word when a key is
    /// missing, though every word in the lists above has an entry here.
    /// </summary>
    static readonly Dictionary<string, string> Polish = new Dictionary<string, string>
    {
        ["Book"] = "Książka", ["Ruler"] = "Linijka", ["Rubber"] = "Gumka", ["Pen"] = "Długopis", ["Notebook"] = "Zeszyt",
        ["Pencil"] = "Ołówek", ["Yellow"] = "Żółty", ["Red"] = "Czerwony", ["Green"] = "Zielony", ["Brown"] = "Brązowy",
        ["Pink"] = "Różowy", ["Blue"] = "Niebieski", ["Black"] = "Czarny", ["White"] = "Biały", ["Orange"] = "Pomarańczowy",
        ["Purple"] = "Fioletowy", ["Umbrella"] = "Parasol", ["Apple"] = "Jabłko", ["Pear"] = "Gruszka", ["Toadstool"] = "Muchomor",
        ["Hedgehog"] = "Jeż", ["Acorn"] = "Żołądź", ["Plum"] = "Śliwka", ["Squirrel"] = "Wiewiórka", ["Leaf"] = "Liść",
        ["Rowan"] = "Jarzębina", ["Bat"] = "Nietoperz", ["Ghost"] = "Duch", ["Pumpkin"] = "Dynia", ["Scarecrow"] = "Strach na wróble",
        ["Skeleton"] = "Szkielet", ["Spider"] = "Pająk", ["Witch"] = "Czarownica", ["Snake"] = "Wąż", ["Frog"] = "Żaba",
        ["Topdole"] = "Kijanka",
    };

    /// <summary>
    /// Card background per colour word; Colour gives any word not found here a cream background and
    /// black text.
    /// </summary>
    static readonly Dictionary<string, Color32> Backgrounds = new Dictionary<string, Color32>
    {
        ["Yellow"] = new Color32(255, 220, 0, 255), ["Red"] = new Color32(220, 30, 30, 255), ["Green"] = new Color32(40, 170, 60, 255),
        ["Brown"] = new Color32(130, 80, 40, 255), ["Pink"] = new Color32(255, 150, 200, 255), ["Blue"] = new Color32(40, 90, 220, 255),
        ["Black"] = new Color32(0, 0, 0, 255), ["White"] = new Color32(255, 255, 255, 255), ["Orange"] = new Color32(255, 140, 0, 255),
        ["Purple"] = new Color32(130, 50, 170, 255),
    };

    /// <summary>
    /// The first request for a name creates a placeholder asset, and every later object naming the
    /// same word shares that instance; Build makes a fresh GameScene, so the caches last for one
    /// build only.
    /// </summary>
    readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    /// <summary>
    /// testBuild reaches only ExerciseUIController.isBuildTestVersion.
    /// </summary>
    public static GameObject[] Build(bool testBuild) => new GameScene().Roots(testBuild);

    GameObject[] Roots(bool testBuild)
    {
        var context = Obj("SceneContext");
        context.AddComponent<SceneContext>();
        context.AddComponent<IOCInstaller>();
        var camera = Obj("Main Camera");
        camera.AddComponent<Camera>();
        var eventSystem = Obj("EventSystem");
        eventSystem.AddComponent<EventSystem>();
        var scene = Obj("Scene");
        var canvas = Obj("Canvas");

        var input = Obj("InputManager").AddComponent<InputManager>();
        input.ClickParticle = Obj("ClickParticle");
        input.ClickParticle.AddComponent<SpriteRenderer>().sprite = Sprite("Click particle");
        var sceneManager = Obj("SceneManager").AddComponent<SceneManager>();
        var ui = Obj("ExerciseUIController").AddComponent<ExerciseUIController>();
        ui.isBuildTestVersion = testBuild;

        // Group returns its argument, so calls nest: UI sits under Canvas with a shown group, Menu
        // under UI, and under Menu the shown StartGame and the hidden SelectExercise.
        var menu = Obj("Menu", Group(Obj("UI", canvas), true));
        var startGame = Group(Obj("StartGame", menu), true);
        // Choose gets no listener here; only the button is handed to the controller.
        ui.ChooseGameBtn = Btn(Obj("Choose", startGame), "Wybierz ćwiczenie");
        Btn(Obj("Words", startGame), "Słówka", ui.ShowPronunciationPanel);
        var selectExercise = Group(Obj("SelectExercise", menu), false);
        // Host.Show lists the menu's exercises from the children of Exercises/Buttons, which
        // starts empty.
        Obj("Buttons", Obj("Exercises", selectExercise));

        var navigate = Obj("NavigateButtons", canvas);
        // Both navigation buttons start hidden; StopIntroduction gets neither a listener nor a
        // field here.
        ui.BackToMenuBtn = Btn(Group(Obj("BackToMenu", navigate), false), "Menu");
        Btn(Group(Obj("StopIntroduction", navigate), false), "Pomiń");

        ui.WordsContentGO = Obj("Content", Group(Obj("PronunciationPanel", canvas), false));

        var settingsPanel = Group(Obj("GameSettings", canvas), false);
        settingsPanel.AddComponent<Animator>();
        var settings = Obj("Settings", settingsPanel);
        // The Settings object is itself the button carrying the heading label, and the three speed
        // buttons below it get no listeners here.
        Btn(settings, "Ustawienia");
        var speeds = Obj("SettingsButtons", settings);
        Btn(Obj("Low", speeds), "Wolno");
        Btn(Obj("Medium", speeds), "Średnio");
        Btn(Obj("High", speeds), "Szybko");

        // The item details card starts hidden; its Close button hides it again through the UI
        // controller.
        var card = Group(Obj("ObjectsView", canvas), false);
        card.AddComponent<AudioSource>();
        Obj("DetailsBackground", card).AddComponent<Image>();
        var character = Obj("Character", card);
        character.AddComponent<Image>();
        character.AddComponent<CharacterImage>();
        Obj("Name", card).AddComponent<TextMeshProUGUI>();
        Btn(Obj("Close", card), "X", ui.HideObjectsViewPanel);

        var intro = Group(Obj("IntroductionPanel", canvas), false);
        intro.AddComponent<Animator>();
        intro.AddComponent<AudioSource>();
        var container = Group(Obj("Container", intro), false);
        Obj("PLTxt", container).AddComponent<TextMeshProUGUI>();
        Obj("EngTxt", container).AddComponent<TextMeshProUGUI>();
        Obj("ItemImg", container).AddComponent<Image>();
        sceneManager.IntroductionPanel = intro;

        // Arrows has a shown group, but Host.Visible checks every ancestor, so the arrows stay off
        // screen until ActionUIPanel's hidden group is shown.
        var arrows = Group(Obj("Arrows", Group(Obj("ActionUIPanel", canvas), false)), true);
        arrows.AddComponent<UIInputController>();
        var upper = Obj("UpperPanel", arrows);
        Btn(Obj("LeftBtn", upper), "<");
        Btn(Obj("RightBtn", upper), ">");
        Btn(Obj("DownBtn", Obj("DownPanel", arrows)), "♪");

        // The ISBN panel starts shown, while its ConfirmationInfo part starts hidden; Confirm and
        // OK call straight into SceneManager.
        var isbn = Group(Obj("ISBNPanel", canvas), true);
        var back = Obj("Back", isbn);
        Obj("ISBNInput", back).AddComponent<TMP_InputField>();
        Btn(Obj("Confirm", back), "Zatwierdź", sceneManager.ConfirmISBN);
        var info = Group(Obj("ConfirmationInfo", isbn), false);
        Obj("Info", info).AddComponent<TextMeshProUGUI>();
        Btn(Obj("Close", info), "OK", sceneManager.CloseConfirmationInfo);

        // The quit panel's two buttons are bound to the QuitGameScript on the panel itself.
        var quit = Group(Obj("QuitPanel", canvas), false).AddComponent<QuitGameScript>();
        Btn(Obj("Quit", quit.gameObject), "Wyjdź", quit.QuitGame);
        Btn(Obj("Cancel", quit.gameObject), "Anuluj", quit.CancelQuitGame);

        var fade = Obj("FadeInOut", canvas);
        fade.AddComponent<CanvasGroup>().ShowWithoutBlockRaycasts();
        // The fade layer starts as fully transparent black.
        fade.AddComponent<Image>().color = new Color(0, 0, 0, 0);

        // StartGameBtn is parentless, outside the canvas, with a Label and an ExerciseImage child,
        // and is reached only through ui.StartGameBtn.
        ui.StartGameBtn = Obj("StartGameBtn").AddComponent<Button>();
        Obj("Label", ui.StartGameBtn.gameObject).AddComponent<Text>();
        Obj("ExerciseImage", ui.StartGameBtn.gameObject).AddComponent<Image>();

        // Distinct keeps each first occurrence in order, so the 50 listed names give 36 words:
        // Colours6 adds only Purple, and Animals adds only Snake, Frog and Topdole.
        var everyWord = School.Concat(Colours2).Concat(Colours6).Concat(Autumn8).Concat(Autumn9).Concat(Halloween).Concat(Animals).Distinct();
        ui.WordsFull = everyWord.Select(WordPrefab).ToList();
        // The test list holds the ten colour words as objects separate from the full list's,
        // though both share the cached sprites and clips.
        ui.WordsTest = Colours2.Concat(Colours6).Distinct().Select(WordPrefab).ToList();

        // Array order is menu order: index i becomes "Ćwiczenie i+1" with "Screenshot i+1", so
        // FallingExercise(true) must stay third and FallingExercise(false) seventh.
        var exercises = new[]
        {
            DragExercise("FirstExercise", School, 6, -7.5f, 3, true), TapExercise2(), FallingExercise(true), FourthExercise(),
            FifthExercise(), DragExercise("SixthExercise", Colours6, 9, -8, 2, true), FallingExercise(false),
            DragExercise("EighthExercise", Autumn8, 5, -6, 3, false), DragExercise("NinethExercise", Autumn9, 5, -6, 3, false),
            TenthExercise(), DragExercise("EleventhExercise", Animals, 9, -8, 2, true),
        };
        sceneManager.Exercises = exercises.Select((e, i) => new ExerciseModel
        {
            Name = "Ćwiczenie " + (i + 1), Exercise = e, Screenshot = Sprite("Screenshot " + (i + 1)),
        }).ToList();

        return new[] { context, camera, eventSystem, scene, canvas, input.gameObject, sceneManager.gameObject, ui.gameObject };
    }

    // Exercises 1, 6, 8, 9 and 11: items to drag, three of a kind, onto one box or onto their namesakes.
    GameObject DragExercise(string name, string[] kinds, int columns, float left, float step, bool oneBox)
    {
        var root = Obj(name);
        root.AddComponent<DragAndDropController>();
        // Only the first exercise gets the score clip; each of the five names passed in Roots gets
        // its own quest type, and any other name would get none.
        if (name == "FirstExercise")
        {
            root.AddComponent<FirstQuest>().toShowDetailsCount = 2;
            root.AddComponent<AudioSource>().clip = Clip("Score");
        }
        if (name == "SixthExercise") root.AddComponent<SixthQuest>().toShowDetailsCount = 2;
        if (name == "EighthExercise") root.AddComponent<EighthQuest>().toShowDetailsCount = 2;
        if (name == "NinethExercise") root.AddComponent<NinethQuest>().toShowDetailsCount = 2;
        if (name == "EleventhExercise") root.AddComponent<EleventhQuest>().toShowDetailsCount = 2;
        Intro(root, kinds);
        // With oneBox, one wide 6 by 2 Container target sits centred below the items; otherwise
        // each column gets its own 2 by 2 target of its kind at the column's x.
        if (oneBox) Item("Box", root, 0, -3.5f, "Container", 6, 2);
        // Column k sits at left + k * step, so FirstExercise gives x = -7.5, -4.5, and so on up to
        // 7.5; kinds must hold at least columns entries.
        for (int k = 0; k < columns; k++)
        {
            if (!oneBox) Item(kinds[k], root, left + k * step, -3.5f, "Container", 2, 2);
            for (int j = 0; j < 3; j++)
            {
                // Three copies per column sit at y = 3.5, 2 and 0.5; NinethExercise items get no
                // SpriteRenderer and carry their sprite in a SpriteScript instead, which Host.Show
                // also reads.
                var item = Item(kinds[k], root, left + k * step, 3.5f - j * 1.5f, drawn: name != "NinethExercise");
                if (name == "NinethExercise") item.AddComponent<SpriteScript>().Sprite = Sprite(kinds[k]);
            }
        }
        return root;
    }

    GameObject TapExercise2()
    {
        var root = Obj("SecondExercise");
        root.AddComponent<ExplodeController>();
        root.AddComponent<SecondQuest>().toShowDetailsCount = 3;
        Intro(root, Colours2);
        // Nine colour items in one row at x = -8, -6, and so on up to 8.
        for (int k = 0; k < Colours2.Length; k++) Item(Colours2[k], root, -8 + k * 2, 0, size: 1.2f);
        return root;
    }

    // Exercises 3 and 7: coloured items or leaves fall from the top onto a destroyer below the screen.
    GameObject FallingExercise(bool third)
    {
        var root = Obj(third ? "ThirdExercise" : "SeventhExercise");
        root.AddComponent<ExplodeController>();
        var colours = third ? Colours2 : Colours6;
        var elements = colours.Select(c =>
        {
            // Items start parentless at (0, 7) and reach the quest only through Elements; a
            // gravity scale of 1 against 0.3 makes the third exercise's items fall faster than the
            // seventh's.
            var item = Item(c, null, 0, 7, size: 1.2f);
            item.AddComponent<Rigidbody2D>().gravityScale = third ? 1 : 0.3f;
            return item;
        }).ToList();
        // The particle object is parentless too and reaches the quest only through its Particle
        // field.
        var particle = Obj(third ? "Pop" : "Sparkle");
        particle.AddComponent<SpriteRenderer>().sprite = Sprite(particle.name);
        if (third)
        {
            var quest = root.AddComponent<ThirdQuest>();
            quest.Elements = elements;
            quest.Particle = particle;
            quest.fixCount = 5;
            quest.toShowDetailsCount = 3;
        }
        else
        {
            var quest = root.AddComponent<SeventhQuest>();
            quest.Elements = elements;
            quest.Particle = particle;
            quest.leafCount = 5;
            quest.toShowDetailsCount = 3;
            var sun = Obj("Sun", root, 7, 4);
            sun.AddComponent<SpriteRenderer>().sprite = Sprite("Sun");
            sun.AddComponent<RotatorScript>().rotationSpeed = 30;
        }
        Intro(root, colours);
        // The destroyer is a trigger 40 wide and 1 high at y = -7, so falling items meet it
        // wherever they drop along x.
        var destroyer = Obj("Destroyer", root, 0, -7);
        destroyer.AddComponent<DestroyerScript>();
        var trigger = destroyer.AddComponent<BoxCollider2D>();
        trigger.size = new Vector2(40, 1);
        trigger.isTrigger = true;
        return root;
    }

    GameObject TenthExercise()
    {
        var root = Obj("TenthExercise");
        root.AddComponent<ExplodeController>();
        var quest = root.AddComponent<TenthQuest>();
        // Four windows named Window1 to Window4 at x = -6, -2, 2 and 6 are children of the root;
        // the seven Halloween items stay parentless at the origin.
        quest.Windows = new[] { -6, -2, 2, 6 }.Select((x, i) => Obj("Window" + (i + 1), root, x, 0)).ToList();
        quest.Elements = Halloween.Select(h => Item(h, null, 0, 0, size: 1.5f)).ToList();
        quest.spawnTime = 2;
        quest.toShowDetailsCount = 2;
        Intro(root, Halloween);
        var owl = Obj("Owl", root, 0, 4.5f);
        owl.AddComponent<SpriteRenderer>().sprite = Sprite("Owl");
        // The owl moves its own transform through three waypoints above the windows.
        var flight = owl.AddComponent<TestMovingArround>();
        flight.target = owl.transform;
        flight.waypoints = new[] { new Vector3(6, 3.5f), new Vector3(0, 2.5f), new Vector3(-6, 3.5f) };
        return root;
    }

    GameObject FourthExercise()
    {
        var root = Obj("FourthExercise");
        var quest = root.AddComponent<FourthQuest>();
        Intro(root, "Red", "Green", "Orange");
        Obj("Lights", root);
        Obj("Cars", root);
        Obj("Clickable", root);
        var walker = Obj("Walker", root, 1, -0.2f);
        walker.AddComponent<FixScript>();
        // The chained assignment gives the walker's renderer and quest.frontFix the same cached
        // sprite.
        walker.AddComponent<SpriteRenderer>().sprite = quest.frontFix = Sprite("Walker front");
        quest.backFix = Sprite("Walker back");
        quest.GreenLight = Light("GreenLight");
        quest.RedLight = Light("RedLight");
        // Cars 1 and 2 start at x = -11 on the lane at y = -3, and Cars 3 and 4 at x = 11 on the
        // lane at y = -1.5.
        quest.Car1 = Car("Car1", -11, -3);
        quest.Car2 = Car("Car2", -11, -3);
        quest.Car3 = Car("Car3", 11, -1.5f);
        quest.Car4 = Car("Car4", 11, -1.5f);
        quest.GreenLights = LightButtons("GreenLights", LightButtonScript.Type.GREEN, "Green");
        quest.RedLights = LightButtons("RedLights", LightButtonScript.Type.ORANGE, "Orange");
        quest.toShowDetailsCount = 6;
        quest.clickCount = 3;
        quest.lightLifeTime = 5;
        quest.fixWalkTime = 2;
        quest.carMoveSpeed = 3;
        quest.carSpawnDelay = 2;
        return root;
    }

    GameObject FifthExercise()
    {
        var root = Obj("FifthExercise");
        var quest = root.AddComponent<FifthQuest>();
        Intro(root, "Red", "Yellow", "Green");
        Obj("Lights", root);
        quest.Clickable = Obj("Clickable", root);
        // Fix1 starts at (11, -1.5) and Fix2 at (-11, -3), on the same lanes as the fourth
        // exercise's cars.
        quest.Fix1 = Car("Fix1", 11, -1.5f);
        quest.Fix2 = Car("Fix2", -11, -3);
        quest.GreenLight = Light("GreenLight");
        quest.RedLight = Light("RedLight");
        quest.YellowLight = Light("YellowLight");
        quest.RedLights = LightButtons("RedLights", LightButtonScript.Type.RED, "Red");
        quest.YellowLights = LightButtons("YellowLights", LightButtonScript.Type.YELLOW, "Yellow");
        quest.GreenLights = LightButtons("GreenLights", LightButtonScript.Type.GREEN, "Green");
        quest.toShowDetailsCount = 6;
        quest.clickCount = 3;
        quest.lightLifeTime = 5;
        quest.fixDriveSpeed = 3;
        quest.carSpawnDelay = 2;
        return root;
    }

    /// <summary>
    /// Lights and cars are parentless sprite objects at fixed places, which the quests reach only
    /// through their fields.
    /// </summary>
    GameObject Light(string name)
    {
        var light = Obj(name, null, 0, 3);
        light.AddComponent<SpriteRenderer>().sprite = Sprite(name);
        return light;
    }

    GameObject Car(string name, float x, float y)
    {
        var car = Obj(name, null, x, y);
        car.AddComponent<SpriteRenderer>().sprite = Sprite(name);
        return car;
    }

    // Two buttons of one colour; the set holds the colour's clip for its card.
    GameObject LightButtons(string name, LightButtonScript.Type type, string word)
    {
        // The set carries the clip, so its buttons are built with sounds: false and tagged
        // Untagged rather than Element.
        var set = Obj(name);
        set.AddComponent<AudioSource>().clip = Clip(word);
        foreach (var x in new[] { -7f, -5f })
        {
            var button = Item(word, set, x, 3.5f, "Untagged", 1.5f, sounds: false);
            var script = button.AddComponent<LightButtonScript>();
            script.Color = type;
            script.Name = word;
            // CurrentPosition matches the button's start point, since the set sits at the origin.
            script.CurrentPosition = new Vector3(x, 3.5f);
            Obj("Label", button).AddComponent<TextMeshPro>().text = "0";
        }
        return set;
    }

    GameObject WordPrefab(string word)
    {
        var go = Obj(word);
        go.AddComponent<Button>();
        go.AddComponent<Image>().sprite = Sprite(word);
        go.AddComponent<AudioSource>().clip = Clip(word);
        go.AddComponent<Text>().text = word;
        Colour(go, word);
        go.AddComponent<PronunciationButton>().Name = word;
        return go;
    }

    // An item that can show a card: a box to hit, a sprite, its colours and its clip.
    GameObject Item(string name, GameObject parent, float x, float y, string tag = "Element", float size = 1, float height = 0, bool drawn = true, bool sounds = true)
    {
        var go = Obj(name, parent, x, y);
        go.tag = tag;
        // A height of 0 gives a square box of side size; only the container targets pass a height.
        go.AddComponent<BoxCollider2D>().size = new Vector2(size, height > 0 ? height : size);
        if (drawn) go.AddComponent<SpriteRenderer>().sprite = Sprite(name);
        if (sounds) go.AddComponent<AudioSource>().clip = Clip(name);
        Colour(go, name);
        return go;
    }

    static void Colour(GameObject go, string word)
    {
        var colour = go.AddComponent<ColorScript>();
        bool known = Backgrounds.TryGetValue(word, out var background);
        colour.backgroundColor = known ? background : new Color32(255, 248, 220, 255);
        // The channels of Red sum to 280, so its text is white, while Yellow sums to 475 and Pink
        // to 605, so theirs is black.
        colour.textColor = known && background.r + background.g + background.b < 400 ? new Color32(255, 255, 255, 255) : new Color32(0, 0, 0, 255);
    }

    /// <summary>
    /// Builds one introduction card per word, in the given order, holding the Polish text, or the
    /// English word when none is listed, and the word's cached sprite and clip.
    /// </summary>
    void Intro(GameObject root, params string[] words) =>
        root.AddComponent<IntroductionController>().IntroList = words.Select(w => new IntrodcutionModel
        {
            PLText = Polish.TryGetValue(w, out var pl) ? pl : w, EngText = w, sprite = Sprite(w), audio = Clip(w),
        }).ToList();

    Sprite Sprite(string name) => sprites.TryGetValue(name, out var s) ? s : sprites[name] = new Sprite { name = name };
    AudioClip Clip(string name) => clips.TryGetValue(name, out var c) ? c : clips[name] = new AudioClip { name = name };

    static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // Position is set as localPosition after parenting, so x and y are relative to the parent
        // whatever SetParent kept.
        if (parent != null) go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static GameObject Group(GameObject go, bool shown)
    {
        var group = go.AddComponent<CanvasGroup>();
        // Only hidden groups call Hide; shown ones keep the CanvasGroup as added.
        if (!shown) group.Hide();
        return go;
    }

    static Button Btn(GameObject go, string label, System.Action onClick = null)
    {
        var button = go.AddComponent<Button>();
        go.AddComponent<Text>().text = label;
        // A null onClick adds no listener; Host still invokes such a button, which then does
        // nothing.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}

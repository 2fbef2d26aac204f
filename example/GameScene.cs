/*
 * Builds the game's whole scene in code: a 5 by 5 grid of squares, the boy with his animator,
 * weapon and item sets, a tentacle prefab for the octopus, and a UI canvas with score texts,
 * achievement cards and language toggles. Set fills each component's serialized fields by
 * reflection. One achievement table feeds the Play Games definitions, the item sets and the cards,
 * so all three line up by index and title key. Command turns one text line into a UI click, a
 * toggle, a tap on the board, a key frame or a wait. Show prints what is on screen, the boy's
 * square and state, the tentacles and the worn items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene as the editor would have saved it, defines the Play Games
/// achievements, and runs the example's commands.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Returned for an empty line, an unknown command, a wrong word count, or a tap or wait whose
    /// numbers do not parse; a key name that does not parse gets its own message instead.
    /// </summary>
    public const string Usage = "commands: click NAME | toggle NAME | tap X Z | key NAME | wait S | show";

    /// <summary>id, title key, description key, threshold; in card order.</summary>
    private static readonly (string id, string title, string desc, int threshold)[] _achievements =
    {
        (GPGSIds.achievement_cephalopod_ink, "0_TILE_cephalopod_ink", "0_DESCR_cephalopod_ink", 1),
        (GPGSIds.achievement_fall_into, "1_TITLE_fall_into", "1_DESC_fall_into", 200),
        (GPGSIds.achievement_hunt_campaigner, "2_TITLE_hunt_campaigner", "2_DESC_hunt_campaigner", 1000),
        (GPGSIds.achievement_father_luck, "3_TILE_father_luck", "3_DESCR_father_luck", 100),
        (GPGSIds.achievement_officer_child, "4_TITLE_officer_child", "4_DESC_officer_child", 3),
        (GPGSIds.achievement_true_faith, "5_TITLE_true_faith", "5_DESC_true_faith", 100),
        (GPGSIds.achievement_nightmare_diver, "6_TITLE_nightmare_diver", "6_DESC_nightmare_diver", 1),
    };

    /// <summary>A threshold above 1 is an incremental achievement with that many steps; else one-shot.</summary>
    public static void DefineAchievements() =>
        PlayGamesPlatform.DefineAchievements(_achievements.Select(a => new PlayGamesAchievement
        {
            id = a.id,
            isIncremental = a.threshold > 1,
            totalSteps = a.threshold,
        }).ToArray());

    public static void Load() => PlayerLoop.LoadScene("Game", Build);

    /// <summary>
    /// Every object is made under its parent with its components. Set then fills the private
    /// serialized fields, so each object must exist before the field that points at it is filled.
    /// </summary>
    private static void Build()
    {
        var squares = Make("Squares", null, typeof(Squares));
        Square start = null;
        // Squares are named "x,z" and sit at world (x, 0, z), so a tap at X Z aims at the square
        // of that name; for example "tap 3 1" points at square "3,1".
        for (int x = 0; x < 5; x++)
        {
            for (int z = 0; z < 5; z++)
            {
                var square = Make(x + "," + z, squares.transform, typeof(BoxCollider), typeof(MeshRenderer), typeof(Square));
                square.transform.position = new Vector3(x, 0, z);
                // Only the square at x = 2, z = 2 replaces start, so the game begins on the centre
                // square "2,2"; every other pass keeps the value already held.
                start = x == 2 && z == 2 ? square.GetComponent<Square>() : start;
            }
        }

        // Idle runs NotBusy each time it is entered. Swim has length 0, so it never times out and
        // leaves for Idle only when its bool turns false. Attack lasts 2.5 s, calling Shoot at 0.3
        // s and AmmoPlaced at 1.9 s, then returns to Idle. SayNo returns after 1 s, and Dead has
        // no next state, so it stays.
        var boyAnimations = new RuntimeAnimatorController();
        boyAnimations.AddState("Idle", 0, null, new NotBusy());
        boyAnimations.AddState("Swim", 0, "Idle");
        boyAnimations.AddState("Attack", 2.5f, "Idle").AddEvent(0.3f, "Shoot").AddEvent(1.9f, "AmmoPlaced");
        boyAnimations.AddState("SayNo", 1, "Idle");
        boyAnimations.AddState("Dead");
        var boy = Make("Boy", null, typeof(Character));
        // Animation events call methods on the components of the Animator's own object, so Weapon
        // sits on Body beside the Animator to receive Shoot and AmmoPlaced.
        var body = Make("Body", boy.transform, typeof(Animator), typeof(Weapon));
        body.GetComponent<Animator>().runtimeAnimatorController = boyAnimations;
        var hand = Make("Hand", body.transform);
        hand.transform.position = new Vector3(0, 1, 0);
        // Each AddComponent call adds a separate AudioSource to Body, one per sound field. Blood
        // is made at the root rather than under the boy, Harpoon is a child of Body, and Hand is
        // its virtual parent.
        Set(body.GetComponent<Weapon>(), "_audioSource", body.AddComponent<AudioSource>(), "_audioSourceBulk", body.AddComponent<AudioSource>(),
            "_audioSourcePaddle", body.AddComponent<AudioSource>(), "_audioSourceReload", body.AddComponent<AudioSource>(),
            "_blood", Make("Blood", null, typeof(ParticleSystem)).GetComponent<ParticleSystem>(),
            "_ammoTransform", Make("Harpoon", body.transform).transform, "_virtualParent", hand.transform);
        Set(boy.GetComponent<Character>(), "_audioSourceBulk", boy.AddComponent<AudioSource>(), "_audioSourceBoom", boy.AddComponent<AudioSource>(), "_weapon", body.GetComponent<Weapon>());

        var items = Make("Items", boy.transform);
        // Each achievement gets one set, named by its title key, that holds a single object of the
        // same name under Items. EquipManager matches sets by this name, which is also the title
        // each card's model carries.
        var sets = _achievements.Select(a => new EquipManager.ItemSet { name = a.title, items = new[] { Make(a.title, items.transform) } }).ToArray();
        // Every set item starts hidden while Default stays active, so until something is equipped
        // Default is the only active object under Items.
        Array.ForEach(sets, s => s.items[0].SetActive(false));
        Set(Make("EquipManager", null, typeof(EquipManager)).GetComponent<EquipManager>(), "_sets", sets, "_defaultItems", new[] { Make("Default", items.transform) });

        var tentacleAnimations = new RuntimeAnimatorController();
        // Neither tentacle state has a next state, so after Attack's 2 s or Damaged's 1 s the arm
        // stays where it is. KillOnSquere fires 1 s into Attack on the Arm's components, where
        // TentacleWeapon sits.
        tentacleAnimations.AddState("Attack", 2).AddEvent(1, "KillOnSquere");
        tentacleAnimations.AddState("Damaged", 1);
        var tentacle = Make("Tentacle", null, typeof(Tentacle));
        Set(tentacle.GetComponent<Tentacle>(), "_spear", Make("Spear", tentacle.transform));
        Make("Arm", tentacle.transform, typeof(Animator), typeof(TentacleWeapon)).GetComponent<Animator>().runtimeAnimatorController = tentacleAnimations;
        PlayerLoop.MakePrefab(tentacle);
        Set(Make("Octopus", null, typeof(Octopus)).GetComponent<Octopus>(), "_prefab", tentacle.GetComponent<Tentacle>());

        var canvas = Make("Canvas", null).transform;
        var gameOver = Make("GameOver", canvas);
        Label("GameOverLabel", gameOver.transform, "GAME_OVER");
        // The panel is hidden only after its label is made, and the label, being a child, hides
        // with it; GameManager shows the panel again when the boy is killed.
        gameOver.SetActive(false);
        var gameManager = Make("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
        // The centre square found in the grid loop is where GameManager puts the boy on each
        // StartGame.
        Set(gameManager, "_startSquare", start, "_gameOverPanel", gameOver);
        var scores = Make("ScoresController", null, typeof(ScoresController)).GetComponent<ScoresController>();
        Set(scores, "_scoreText", Make("Score", canvas, typeof(Text)).GetComponent<Text>(), "_maxScoreText", Make("Record", canvas, typeof(Text)).GetComponent<Text>());
        var addon = Make("ScoreAddon", canvas, typeof(Text), typeof(ScoreAddonValue));
        // The fade falls linearly from alpha 1 at time 0 to 0 at time 1 and is clamped outside
        // that span; for example, Evaluate(0.25) gives 0.75.
        Set(addon.GetComponent<ScoreAddonValue>(), "_alphaFade", AnimationCurve.Linear(0, 1, 1, 0), "_text", addon.GetComponent<Text>(),
            "_startPos", Make("AddonStart", canvas, typeof(RectTransform)).transform, "_endPos", Make("AddonEnd", canvas, typeof(RectTransform)).transform);
        var message = Make("Message", canvas, typeof(Text), typeof(InGameMessage));
        Set(message.GetComponent<InGameMessage>(), "_message", message.GetComponent<Text>());
        // The click command looks buttons up by these names: "click Play" runs StartGame and
        // "click Records" runs ShowLeaderBoards.
        Button("Play", canvas, "PLAY_GAME").onClick.AddListener(gameManager.StartGame);
        Button("Records", canvas, "RECORDS").onClick.AddListener(scores.ShowLeaderBoards);

        Label("AchievementsTitle", canvas, "ACHIEVEMENTS");
        var list = Make("Achievements", canvas, typeof(AchiveViewsList));
        var models = new List<AchiveModel>();
        var views = new List<AchiveView>();
        // One card per achievement, in table order, with every child suffixed by the index i, so
        // card 0's equip button is "Equip0" for the click command.
        for (int i = 0; i < _achievements.Length; i++)
        {
            // Only the nightmare_diver model is marked buyable; every other model keeps false.
            var model = new AchiveModel { title = _achievements[i].title, desc = _achievements[i].desc, id = _achievements[i].id, buyable = _achievements[i].id == GPGSIds.achievement_nightmare_diver };
            var card = Make("Card" + i, list.transform, typeof(AchiveView));
            var buy = Make("Buy" + i, card.transform, typeof(Button), typeof(IAPButton));
            // Title and description are made with Label, so the model's keys go into the
            // TextLocalizer's _textKey rather than straight into the Text.
            Set(card.GetComponent<AchiveView>(), "_achiveModel", model, "_progressText", Make("Progress" + i, card.transform, typeof(Text)).GetComponent<Text>(),
                "_image", Make("Icon" + i, card.transform, typeof(Image)).GetComponent<Image>(), "_bg", Make("Background" + i, card.transform, typeof(Image)).GetComponent<Image>(),
                "_slider", Make("Slider" + i, card.transform, typeof(Slider)).GetComponent<Slider>(),
                "_textTitle", Label("Title" + i, card.transform, model.title), "_textDescr", Label("Desc" + i, card.transform, model.desc),
                "_buyButton", buy.GetComponent<IAPButton>(), "_lockedPanel", Make("LockedPanel" + i, card.transform), "_lockedIcon", Make("LockedIcon" + i, card.transform),
                "_equip", Button("Equip" + i, card.transform, "EQUIP"), "_unequip", Button("Unequip" + i, card.transform, "UNEQUIP"));
            models.Add(model);
            views.Add(card.GetComponent<AchiveView>());
        }
        // The models are passed as a List and the views as an array; FieldInfo.SetValue throws an
        // ArgumentException if a value cannot be assigned to its field's type.
        Set(list.GetComponent<AchiveViewsList>(), "_achiveModels", models, "_achiveViews", views.ToArray(), "viewsParent", list.transform);

        var languages = Make("Languages", canvas, typeof(SelectLangPanel), typeof(ToggleGroup));
        // The four toggles share the panel's ToggleGroup and are named English, Russian, Korean
        // and Japanese for the toggle command.
        Set(languages.GetComponent<SelectLangPanel>(), "_engToggle", Toggle("English", languages), "_rusToggle", Toggle("Russian", languages),
            "_korToggle", Toggle("Korean", languages), "_jpnToggle", Toggle("Japanese", languages));
        // These objects get no fields from Set and keep whatever defaults their classes give.
        Make("ButtonsSoundManager", null, typeof(AudioSource), typeof(ButtonsSoundManager));
        Make("Screenshoter", null, typeof(Screenshoter));
        var shadow = Make("Shadow", null, typeof(SpriteRenderer), typeof(OpacityChecker));
        Set(shadow.GetComponent<OpacityChecker>(), "_target", boy.transform, "_spriteRenderer", shadow.GetComponent<SpriteRenderer>());
    }

    /// <summary>
    /// The GameObject constructor adds the components; a null parent leaves the object at the root.
    /// </summary>
    private static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent);
        return go;
    }

    /// <summary>Sets serialized fields by name, as the engine's loader does: name, value, name, value...</summary>
    private static void Set(object target, params object[] namesAndValues)
    {
        // Arguments must alternate name and value. An odd count makes namesAndValues[i + 1] throw
        // IndexOutOfRangeException, and a name with no matching field makes GetField return null,
        // so SetValue throws NullReferenceException. These binding flags find public fields and
        // fields declared on the target's own type, but not private fields declared in a base
        // class.
        for (int i = 0; i < namesAndValues.Length; i += 2)
        {
            target.GetType().GetField((string)namesAndValues[i], BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .SetValue(target, namesAndValues[i + 1]);
        }
    }

    private static TextLocalizer Label(string name, Transform parent, string key)
    {
        // Text and TextLocalizer share one object and only the key is stored, for example
        // "GAME_OVER"; the returned TextLocalizer is what the card fields _textTitle and
        // _textDescr receive.
        var label = Make(name, parent, typeof(Text), typeof(TextLocalizer)).GetComponent<TextLocalizer>();
        Set(label, "_textKey", key);
        return label;
    }

    private static Button Button(string name, Transform parent, string key)
    {
        var button = Make(name, parent, typeof(Button));
        // The label is a child named after the button plus "Label", so Show lists a button's
        // caption under, for example, "PlayLabel" next to "[Play]".
        Label(name + "Label", button.transform, key);
        return button.GetComponent<Button>();
    }

    private static Toggle Toggle(string name, GameObject panel)
    {
        var toggle = Make(name, panel.transform, typeof(Toggle)).GetComponent<Toggle>();
        toggle.group = panel.GetComponent<ToggleGroup>();
        return toggle;
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public static string Command(string line)
    {
        // Runs of spaces are dropped, so "wait   1" is two words; a blank line has no words,
        // selects the empty string and gets Usage.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture reads "0.5" as one half whatever the machine's locale.
        var culture = CultureInfo.InvariantCulture;
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "click" when words.Length == 2:
                // Only the first Button with that exact name is clicked; if there is none, nothing
                // runs and the message is returned instead.
                var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == words[1]);
                button?.onClick.Invoke();
                return button == null ? "no active button " + words[1] : string.Empty;
            case "toggle" when words.Length == 2:
                var toggle = UnityEngine.Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == words[1]);
                // The command only ever switches a toggle on; when no toggle is found the
                // assignment is skipped.
                toggle?.isOn = true;
                return toggle == null ? "no toggle " + words[1] : string.Empty;
            // The two numbers become the world point (X, 0, Z) handed to the boy; a tap whose
            // numbers do not parse matches no case and gets Usage.
            case "tap" when words.Length == 3 && float.TryParse(words[1], culture, out var x) && float.TryParse(words[2], culture, out var z):
                SingletonMonobeh<Character>.Instance.OnClick(new Vector3(x, 0, z));
                return string.Empty;
            // Enum.TryParse is case-sensitive here, so "key Space" parses and "key space" falls to
            // the next case, which exists only to report that failure.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key):
                PlayerLoop.Frame(key);
                return string.Empty;
            case "key" when words.Length == 2:
                return "no key " + words[1];
            // A number that does not parse, as in "wait x", matches no case and gets Usage.
            case "wait" when words.Length == 2 && float.TryParse(words[1], culture, out var seconds):
                PlayerLoop.Run(seconds);
                return string.Empty;
            // Any words after show are ignored.
            case "show":
                return Show();
            default:
                return Usage;
        }
    }

    /// <summary>Every visible Text, Slider and Button by name; the boy, the surfaced tentacles, the items he wears.</summary>
    public static string Show()
    {
        var lines = new List<string>();
        // Only enabled Behaviours are listed, and the switch keeps Text, Slider and Button and
        // skips every other kind.
        foreach (var shown in UnityEngine.Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled))
        {
            switch (shown)
            {
                case Text text:
                    lines.Add(text.name + ": " + text.text);
                    break;
                case Slider slider:
                    // Slider values print with two decimals in the invariant culture; for example,
                    // 0.5 prints as "0.50".
                    lines.Add(slider.name + ": " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
                    break;
                case Button button:
                    lines.Add("[" + button.name + "]");
                    break;
            }
        }
        var boy = SingletonMonobeh<Character>.Instance;
        // A boy on no square prints "-"; after StartGame the line reads "Boy: 2,2" followed by his
        // State.
        lines.Add("Boy: " + (boy.CurrentSquare == null ? "-" : boy.CurrentSquare.name) + " " + boy.State);
        // Each Tentacle found gives one line naming the square it stands on.
        lines.AddRange(UnityEngine.Object.FindObjectsOfType<Tentacle>().Select(t => "Tentacle: " + t.Square.name));
        // Worn items are looked up as children of the object named Items, which is where Build
        // parents every item set and the default.
        lines.Add("Wears: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent != null && t.parent.name == "Items").Select(t => t.name)));
        return string.Join(Environment.NewLine, lines);
    }
}

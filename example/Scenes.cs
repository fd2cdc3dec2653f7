// The host's part, which Unity's scene files do: builds each scene's objects in code, sets the values
// a scene would hold and wires the buttons' clicks as the editor's OnClick lists do.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Maps scene names to their build methods. Program loads "menue" first.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("menue", Menue);
        Engine.AddScene("game", Game);
        Engine.AddScene("stages", Stages);
        Engine.AddScene("timed", Timed);
    }

    /// <summary>
    /// Parents the object before setting its active state. To get an inactive child under an active
    /// parent, pass active false.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Add<Text>(name, parent, active);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The calls become onClick listeners in the order given, so they run in that order on every
    /// click.
    /// </summary>
    static Button Btn(string name, GameObject parent, params UnityAction[] calls) => Wire(Obj(name, parent), calls);

    /// <summary>
    /// Turns an existing object into a button by adding an Image and a Button. It is used where the
    /// object already carries other components, such as level tiles and the letter prefab.
    /// </summary>
    static Button Wire(GameObject go, params UnityAction[] calls)
    {
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        foreach (UnityAction call in calls) button.onClick.AddListener(call);
        return button;
    }

    /// <summary>
    /// Returns a delegate, so the object changes state when the button is clicked, not when the
    /// scene is built.
    /// </summary>
    static UnityAction Show(GameObject go, bool active) => () => go.SetActive(active);

    static AudioSource Audio(GameObject go, bool playOnAwake = false)
    {
        AudioSource audio = go.AddComponent<AudioSource>();
        audio.playOnAwake = playOnAwake;
        return audio;
    }

    /// <summary>
    /// Position w in worlds gives world w's menu button, flag, cover and its levels on lines w × 15
    /// to w × 15 + 14 of levels.txt. The languages order matches the six level words.
    /// </summary>
    static readonly string[] languages = { "EN", "RU", "DE", "FR", "IT", "ES" };
    static readonly string[] worlds = { "beginner", "student", "teacher", "pro", "wordmania" };

    static void Menue()
    {
        new GameObject("PlayerData").AddComponent<PlayerData>();
        googleMobileAdsHandler ads = Add<googleMobileAdsHandler>("googleMobileAdsHandler");
        GameObject canvas = Obj("Canvas");

        // Player registration: language, nick, gender.
        nickInputController nick = Add<nickInputController>("logo", canvas);
        nick.myAudio = Audio(nick.gameObject);
        nick.gameObject.AddComponent<Animation>();
        // Tapping the logo calls playAni.
        Wire(nick.gameObject, nick.playAni);
        nick.loadingGO = Add<Image>("loading", canvas, false).gameObject;
        nick.loadingGO.AddComponent<loadingIndicator>();
        nick.languageSelectionGO = Obj("languageSelection", canvas, false);
        Label("question", nick.languageSelectionGO, "Choose your language");
        // The foreach variable is new on each pass, so each of the six buttons passes its own
        // language.
        foreach (string lang in languages) Btn(lang, nick.languageSelectionGO, () => nick.setLanguage(lang));
        nick.nickInputGO = Obj("nickInput", canvas, false);
        Label("question", nick.nickInputGO, "Your nick");
        nick.nickTXT = Label("nick", nick.nickInputGO, string.Empty);
        nick.warnNickTooShortGO = Label("warnNickTooShort", nick.nickInputGO, "At least 4 letters", false).gameObject;
        nick.keyboard = Add<keyboardController>("keyboard", nick.nickInputGO);
        nick.keyboard.targetTXT = nick.nickTXT;
        nick.keyboard.maxLetters = 12;
        nick.keyboard.delSND = new AudioClip();
        Audio(nick.keyboard.gameObject);
        keyboardController keyboard = nick.keyboard;
        for (char c = 'A'; c <= 'Z'; c++)
        {
            // c is copied into a local because the for variable is shared by every pass, so a
            // lambda on c would see its value after the loop ends. Each key also calls
            // valuesChanged.
            string letter = c.ToString();
            Btn(letter, keyboard.gameObject, () => keyboard.sendLetter(letter), nick.valuesChanged);
        }
        Btn("delete", keyboard.gameObject, keyboard.deleteLast, nick.valuesChanged);
        // Both buttons are named "shift" and the off one starts hidden, so a click by name reaches
        // only the one showing.
        keyboard.shiftBtnOnGO = Btn("shift", keyboard.gameObject, keyboard.disableShift).gameObject;
        keyboard.shiftBtnOffGO = Btn("shift", keyboard.gameObject, keyboard.enableShift).gameObject;
        keyboard.shiftBtnOffGO.SetActive(false);
        Btn("ok", nick.nickInputGO, nick.checkNick);
        nick.genderSelectionGO = Obj("genderSelection", canvas, false);
        Label("question", nick.genderSelectionGO, "You are");
        Btn("male", nick.genderSelectionGO, () => nick.selectGender("male"));
        Btn("female", nick.genderSelectionGO, () => nick.selectGender("female"));

        // The menu: main page, five worlds, settings.
        appController app = Add<appController>("appController");
        app.nickInput = nick;
        app.gooAds = ads;
        app.langSelectionGO = nick.languageSelectionGO;
        app.menueGO = Obj("menue", canvas, false);
        app.menueMainGO = Obj("main", app.menueGO, false);
        // The title switches its text, not its image, per language.
        languageSwitcher title = Add<languageSwitcher>("title", app.menueMainGO);
        title.gameObject.AddComponent<Text>();
        title.changeImage = false;
        title.changeText = true;
        (title.txt_EN, title.txt_RU, title.txt_DE, title.txt_FR, title.txt_IT, title.txt_ES) =
            ("Choose a world", "Выбери мир", "Wähle eine Welt", "Choisis un monde", "Scegli un mondo", "Elige un mundo");
        nickDisplay hello = Add<nickDisplay>("hello", app.menueMainGO);
        hello.nickTXT = hello.gameObject.AddComponent<Text>();
        hello.nickTXT.text = "Hello #";
        displayStars total = Add<displayStars>("stars", app.menueMainGO);
        total.displayTXT = total.gameObject.AddComponent<Text>();
        starController star = Add<starController>("star", app.menueMainGO);
        star.starsDisplayScript = total;
        star.ani = star.gameObject.AddComponent<Animation>();

        // One hidden object per world, named like "teacher_levels".
        GameObject[] worldGOs = worlds.Select(w => Obj(w + "_levels", app.menueGO, false)).ToArray();
        (app.beginnerLevelsGO, app.studentLevelsGO, app.teacherLevelsGO, app.proLevelsGO, app.wordmaniaLevelsGO) =
            (worldGOs[0], worldGOs[1], worldGOs[2], worldGOs[3], worldGOs[4]);
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "levels.txt"));
        var starOn = new Sprite { name = "starOn" };
        for (int w = 0; w < worlds.Length; w++)
        {
            GameObject world = worldGOs[w];
            // Each level's click captures the world object's name, such as "pro_levels".
            string returnPath = world.name;
            Button open = Btn(worlds[w], app.menueMainGO, Show(app.menueMainGO, false), Show(world, true));
            displayWorldStars worldStars = Add<displayWorldStars>("stars", open.gameObject);
            worldStars.gameObject.AddComponent<Text>().text = "locked";
            // The beginner button gets no cover; the others get an active "cover" child.
            // Program.Press treats a showing cover as blocking the tap.
            GameObject cover = w == 0 ? null : Obj("cover", open.gameObject);
            // Exactly one world flag is set per button, and worlds 1 to 4 also receive their
            // cover.
            switch (w)
            {
                case 0: worldStars.isBeginner = true; break;
                case 1: worldStars.isStudent = true; worldStars.studentCoverGO = cover; break;
                case 2: worldStars.isTeacher = true; worldStars.teacherCoverGO = cover; break;
                case 3: worldStars.isProfessional = true; worldStars.professionalCoverGO = cover; break;
                case 4: worldStars.isWordMania = true; worldStars.wordmaniaCoverGO = cover; break;
            }
            Btn("back", world, Show(world, false), Show(app.menueMainGO, true));
            for (int i = w * 15; i < w * 15 + 15; i++)
            {
                string[] level = lines[i].Split(' ');
                levelSelectController select = Add<levelSelectController>("level" + level[0], world);
                select.levelNumber = int.Parse(level[0]);
                (select.word_en, select.word_ru, select.word_de, select.word_fr, select.word_it, select.word_es) =
                    (level[1], level[2], level[3], level[4], level[5], level[6]);
                select.wordsToFind = int.Parse(level[7]);
                select.starOnIMG = starOn;
                // The first level of each world is placed open; the others wait for their previous level.
                select.coverGO = Obj("cover", select.gameObject, i % 15 != 0);
                select.star1GO = Add<Image>("star1", select.gameObject, false).gameObject;
                select.star2GO = Add<Image>("star2", select.gameObject, false).gameObject;
                select.star3GO = Add<Image>("star3", select.gameObject, false).gameObject;
                // setReturnPath runs before loadGame, in listener order.
                Wire(select.gameObject, () => app.setReturnPath(returnPath), select.loadGame);
            }
        }
        Btn("stages", app.menueMainGO, app.selectAndLoadStages);
        Btn("timed", app.menueMainGO, app.selectAndLoadTimed);

        // Settings start hidden, and the fader's target is an Image on the settings object.
        // Opening them shows the object before fadeIn runs.
        settingsController settings = Add<settingsController>("settings", app.menueGO, false);
        aniFader settingsFader = Add<aniFader>("settingsFader", app.menueGO);
        settingsFader.target = settings.gameObject.AddComponent<Image>();
        Btn("settings", app.menueMainGO, Show(settings.gameObject, true), settingsFader.fadeIn);
        // Each setting has two buttons with the same name, and the first listener on each calls
        // the controller.
        settings.musicOnGO = Btn("music", settings.gameObject, settings.disableMusic).gameObject;
        settings.musicOffGO = Btn("music", settings.gameObject, settings.enableMusic).gameObject;
        settings.soundOnGO = Btn("sounds", settings.gameObject, settings.disableSounds).gameObject;
        settings.soundOffGO = Btn("sounds", settings.gameObject, settings.enableSounds).gameObject;
        // After the controller call, each pair swaps itself. Clicking "music" while on calls
        // disableMusic, hides the on button and shows the off one.
        foreach (var (on, off) in new[] { (settings.musicOnGO, settings.musicOffGO), (settings.soundOnGO, settings.soundOffGO) })
        {
            Label("state", on, "on");
            Label("state", off, "off");
            on.GetComponent<Button>().onClick.AddListener(Show(on, false));
            on.GetComponent<Button>().onClick.AddListener(Show(off, true));
            off.GetComponent<Button>().onClick.AddListener(Show(off, false));
            off.GetComponent<Button>().onClick.AddListener(Show(on, true));
        }
        // Close fades out first, then hides the panel.
        Btn("close", settings.gameObject, settingsFader.fadeOut, Show(settings.gameObject, false));

        // The menu music object starts inactive, with playOnAwake on and a soundController whose
        // music flag is set.
        app.menueMusicGO = Obj("menueMusic", canvas, false);
        Audio(app.menueMusicGO, true);
        app.menueMusicGO.AddComponent<soundController>().music = true;

        // Rating and ad-free panels.
        ratingController rating = Add<ratingController>("ratingController", canvas);
        rating.ani = rating.gameObject.AddComponent<Animation>();
        rating.ratingBGGO = Obj("ratingBG", canvas, false);
        rating.ratingPanelBGGO = Obj("ratingPanelBG", canvas, false);
        rating.ratingPanel = Obj("ratingPanel", canvas, false);
        Label("question", rating.ratingPanel, "Do you like the game? Rate it!");
        // One delegate hides the rating background, the panel background and the panel. Every
        // button adds it last, after its rating calls.
        UnityAction close = () => { rating.ratingBGGO.SetActive(false); rating.ratingPanelBGGO.SetActive(false); rating.ratingPanel.SetActive(false); };
        Btn("rate", rating.ratingPanel, rating.doRating, rating.setRatingToDone, close);
        Btn("feedback", rating.ratingPanel, rating.sendEmail, rating.setRatingToDone, close);
        Btn("later", rating.ratingPanel, rating.setRatingToLater, close);
        Btn("never", rating.ratingPanel, rating.setRatingToNever, close);

        // dbInterface is the nick controller, and the offer panel starts hidden inside the adFree
        // object.
        adFreeController adFree = Add<adFreeController>("adFreeController", canvas);
        adFree.mainMenueGO = app.menueMainGO;
        adFree.dbInterface = nick;
        adFree.panelGO = Obj("adFreePanel", adFree.gameObject, false);
        Label("offer", adFree.panelGO, "Play without ads");
        Btn("adfree", adFree.panelGO, adFree.startChecking);

        fader fade = Add<fader>("fade", canvas);
        fade.gameObject.AddComponent<Image>();
        fade.fadeIn = true;
        // A root object with a SpriteRenderer, seven named sprites and a gravityController.
        letter2DController letter2D = Add<letter2DController>("letter2D");
        letter2D.mySprite = letter2D.gameObject.AddComponent<SpriteRenderer>();
        (letter2D.letA, letter2D.letD, letter2D.letG, letter2D.letI, letter2D.letR, letter2D.letSmiley, letter2D.letHeart) =
            (new Sprite { name = "A" }, new Sprite { name = "D" }, new Sprite { name = "G" }, new Sprite { name = "I" }, new Sprite { name = "R" }, new Sprite { name = "smiley" }, new Sprite { name = "heart" });
        letter2D.gameObject.AddComponent<gravityController>();
    }
}

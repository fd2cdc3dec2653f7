// The host's part, which Unity's scene files do: the play scenes `game`, `stages` and `timed`, built
// in code around one board of 16 letter tiles, a typed word and a word list.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Holds what MakeBoard builds. Game, Stages and Timed each copy these objects onto their own
    /// controller's fields. MakeBoard fills slots with the 16 tile positions in index order.
    /// </summary>
    sealed class Board
    {
        public GameObject canvas, controller, letterArea, letterPrefab, wordPrefab, wordList, wordListContent, wordListCover, loading;
        public GameObject[] slots = new GameObject[16];
        public wordController word;
        public googleMobileAdsHandler ads;
        /// <summary>
        /// Both clips are new, empty AudioClip objects. The scenes hand them on as the shuffle
        /// sound and, in Stages and Timed, as the clock tick.
        /// </summary>
        public AudioClip shuffling = new AudioClip(), tick = new AudioClip();
    }

    /// <summary>
    /// Builds the parts every play scene shares and connects them to no game controller. The caller
    /// must add its controller to b.controller and fill that controller's fields from the Board.
    /// The ads handler gets no parent, so it sits at the scene root beside Canvas; the rest hangs
    /// under Canvas.
    /// </summary>
    static Board MakeBoard()
    {
        var b = new Board();
        b.ads = Add<googleMobileAdsHandler>("googleMobileAdsHandler");
        b.canvas = Obj("Canvas");
        b.controller = Obj("controller", b.canvas);
        Audio(b.controller);
        // The loading image starts inactive, and its loadingIndicator is added to that same hidden
        // object.
        b.loading = Add<Image>("loading", b.canvas, false).gameObject;
        b.loading.AddComponent<loadingIndicator>();

        b.wordList = Obj("wordList", b.canvas);
        // The four colours are assigned in tuple order. The third, (1, 0.8, 0), is the same yellow
        // as Color32(255, 204, 0) in Stages and Timed, since 0.8 × 255 = 204.
        wordListController list = b.wordList.AddComponent<wordListController>();
        (list.col_wordActivated, list.col_TextActivated, list.col_wordBold, list.col_TextBold) =
            (new Color(1, 1, 1), new Color(0, 0, 0), new Color(1, 0.8f, 0), new Color(0.2f, 0, 0));
        b.wordListContent = Obj("content", b.wordList);
        b.wordListCover = Obj("cover", b.wordList, false);

        // Engine.Prefab marks the word object as an asset and takes it off the root list, so it
        // runs nothing and is not listed. Only copies made from it are in the scene, and each copy
        // carries its Image and its "text" child.
        b.wordPrefab = Engine.Prefab(new GameObject("word"));
        b.wordPrefab.AddComponent<Image>();
        Add<Text>("text", b.wordPrefab);

        // The wordController gets its own "word" object, and wordPanelGO points back at that same
        // object.
        b.word = Add<wordController>("word", b.canvas);
        b.word.gameGO = b.controller;
        b.word.wordListGO = b.wordList;
        b.word.wordPanelGO = b.word.gameObject;
        ((RectTransform)b.word.transform).sizeDelta = new Vector2(600, 600);
        // Stages and Timed also use this 600 by 600 box at (360, 800) as the finish panel's
        // screenshot target.
        b.word.transform.position = new Vector3(360, 800, 0);
        b.word.wordText = Label("typed", b.word.gameObject, string.Empty);
        b.word.pointsTXT = Label("points", b.word.gameObject, string.Empty);
        // One AudioSource sits on the word object itself, with a soundController whose sounds flag
        // is set. Each of the three sounds below gets its own child object, so each has a separate
        // AudioSource.
        Audio(b.word.gameObject).gameObject.AddComponent<soundController>().sounds = true;
        b.word.errorSound = Audio(Obj("errorSound", b.word.gameObject));
        b.word.existsSound = Audio(Obj("existsSound", b.word.gameObject));
        b.word.successSound = Audio(Obj("successSound", b.word.gameObject));
        // A second prefab, with two Text children named "points" and "points shadow".
        b.word.pointsWonPreGO = Engine.Prefab(new GameObject("pointsWon"));
        Add<Text>("points", b.word.pointsWonPreGO);
        Add<Text>("points shadow", b.word.pointsWonPreGO);

        // letterArea stays empty here, because the 16 slots below are children of Canvas, not of
        // letterArea.
        b.letterArea = Obj("letters", b.canvas);
        for (int i = 0; i < 16; i++)
        {
            // Slots fill a 4 by 4 grid row by row. Column i % 4 gives x = 120, 280, 440 or 600,
            // and row i / 4 gives y = 400, 320, 240 or 160. For i = 6 that is column 2, row 1, so
            // the slot sits at (440, 320).
            b.slots[i] = Obj("slot" + i, b.canvas);
            b.slots[i].transform.position = new Vector3(120 + 160 * (i % 4), 400 - 80 * (i / 4), 0);
        }
        // On the tile prefab, Wire adds an Image and a Button whose click calls addLetter on the
        // prefab's own letterController. Engine.Instantiate rebuilds each copied Button's onClick
        // with CopyFor and its copy map.
        b.letterPrefab = Engine.Prefab(new GameObject("letter"));
        letterController letter = b.letterPrefab.AddComponent<letterController>();
        Wire(b.letterPrefab, letter.addLetter);
        // Program.Drag drives this dragHandler for the "drag" command.
        b.letterPrefab.AddComponent<dragHandler>();
        Add<Text>("text", b.letterPrefab);
        Add<Image>("base", b.letterPrefab);

        displayScore score = Add<displayScore>("score", b.canvas);
        score.scoreTXT = score.gameObject.AddComponent<Text>();
        return b;
    }

    /// <summary>
    /// Puts a tutorialController under Canvas with its id and panel, then fills that panel with
    /// help text and a close button wired to removeTutorial. Game passes a new inactive panel;
    /// Stages and Timed pass MakeTimer's inactive tutorial object.
    /// </summary>
    static void Tutorial(Board b, string id, GameObject panel)
    {
        tutorialController tutorial = Add<tutorialController>("tutorialController", b.canvas);
        tutorial.tutorialID = id;
        tutorial.tutorialGO = panel;
        // This is display text only; nothing here sets how words score.
        Label("text", panel, "Tap letters to make words. Each found word scores 10 points a letter.");
        Btn("close", panel, tutorial.removeTutorial);
    }

    /// <summary>
    /// Game keeps the returned object as wordCounterGO, while Timed builds it and drops the result.
    /// </summary>
    static displayWordsCount WordCount(Board b)
    {
        displayWordsCount count = Add<displayWordsCount>("wordCount", b.canvas);
        count.wordsTXT = count.gameObject.AddComponent<Text>();
        return count;
    }

    /// <summary>
    /// Builds the free-play scene in this order: the board, then gameController on the board's
    /// controller object, then its fields, then the buttons that call it.
    /// </summary>
    static void Game()
    {
        Board b = MakeBoard();
        gameController game = b.controller.AddComponent<gameController>();
        (game.letterPrefabGO, game.letterAreaGO, game.letterSlotGO, game.wordGO, game.loadingGO, game.wordPrefabGO) =
            (b.letterPrefab, b.letterArea, b.slots, b.word.gameObject, b.loading, b.wordPrefab);
        (game.wordListContentGO, game.wordListCoverGO, game.shufflingSND, game.gooAds) = (b.wordListContent, b.wordListCover, b.shuffling, b.ads);
        game.wordCounterGO = WordCount(b).gameObject;

        // The meter's filler starts empty (fillAmount 0). The messages panel, and the all-stars
        // message inside it, start inactive.
        wordsMeterController meter = Add<wordsMeterController>("wordsMeter", b.canvas);
        Audio(meter.gameObject);
        meter.filler = Add<Image>("filler", meter.gameObject);
        meter.filler.fillAmount = 0;
        meter.star1GO = Add<Image>("star1", meter.gameObject).gameObject;
        meter.star2GO = Add<Image>("star2", meter.gameObject).gameObject;
        meter.star3GO = Add<Image>("star3", meter.gameObject).gameObject;
        meter.messages = Add<messagesController>("messages", b.canvas);
        meter.messages.panel = Obj("messagePanel", b.canvas, false);
        meter.messages.msgAllStars = Obj("allStars", meter.messages.panel, false);
        Label("text", meter.messages.msgAllStars, "All stars done!");
        Btn("continue", meter.messages.msgAllStars, meter.messages.continueGame);
        // Links the typed-word controller to the meter.
        b.word.fillerScript = meter;

        Btn("enter", b.canvas, b.word.sendWord);
        Btn("delete", b.canvas, b.word.delLetter);
        Btn("clear", b.canvas, b.word.delWord);
        Btn("shuffle", b.canvas, game.shuffleLetters);
        // Each of the two buttons first calls enableDisableBlanks with its own argument. A second
        // listener then hides that button and shows the other, so clicking "blanksOn" leaves
        // "blanksOff" showing.
        game.blanksOnGO = Btn("blanksOn", b.canvas, () => game.enableDisableBlanks("enable")).gameObject;
        game.blanksOffGO = Btn("blanksOff", b.canvas, () => game.enableDisableBlanks("disable")).gameObject;
        game.blanksOnGO.GetComponent<Button>().onClick.AddListener(() => { game.blanksOnGO.SetActive(false); game.blanksOffGO.SetActive(true); });
        game.blanksOffGO.GetComponent<Button>().onClick.AddListener(() => { game.blanksOffGO.SetActive(false); game.blanksOnGO.SetActive(true); });
        Btn("orderLetter", b.canvas, () => game.orderWords("letter"));
        Btn("orderLength", b.canvas, () => game.orderWords("length"));
        // The listeners run in order: saveAndExit first, then sendFailWordsNow.
        Btn("saveExit", b.canvas, game.saveAndExit, b.word.sendFailWordsNow);
        Tutorial(b, "tutorial_game", Obj("tutorial", b.canvas, false));
    }

    // The clock, pause panel and finish panel that stages and timed share.
    sealed class Timer
    {
        /// <summary>
        /// clock, alarm, tutorial, pause and finish start inactive, and finishWords is an active
        /// child of finish.
        /// </summary>
        public GameObject clock, alarm, tutorial, pause, finish, finishWords;
        public RectTransform screenshotTarget;
        public RawImage screenshot;
    }

    /// <summary>
    /// Builds the clock, pause and finish panels for Stages and Timed. It takes the handlers as
    /// System.Action because stagesController and timedController are different types. Each Btn
    /// call wraps a handler in a lambda, since an Action does not convert to the UnityAction that
    /// Btn takes.
    /// </summary>
    static Timer MakeTimer(Board b, System.Action pauseGame, System.Action continueGame, System.Action shuffle, System.Action restart, System.Action exit, System.Action email)
    {
        var t = new Timer();
        t.clock = Obj("clock", b.canvas, false);
        t.alarm = Obj("alarm", b.canvas, false);
        gameTimeDisplay time = Add<gameTimeDisplay>("time", b.canvas);
        time.gameTimeTXT = time.gameObject.AddComponent<Text>();
        t.tutorial = Obj("tutorial", b.canvas, false);
        t.pause = Obj("pausePanel", b.canvas, false);
        // The pause button calls pauseGame and then shows the pause panel; continue calls
        // continueGame and then hides it.
        Btn("pause", b.canvas, () => pauseGame(), Show(t.pause, true));
        Btn("continue", t.pause, () => continueGame(), Show(t.pause, false));
        // Exiting from the pause panel resumes the game first, then exits, then sends the failed
        // words.
        Btn("exit", t.pause, () => continueGame(), () => exit(), b.word.sendFailWordsNow);
        Btn("shuffle", b.canvas, () => shuffle());
        t.screenshotTarget = (RectTransform)b.word.transform;

        t.finish = Obj("finish", b.canvas, false);
        t.finishWords = Obj("finishWords", t.finish);
        t.screenshot = Add<RawImage>("screenshot", t.finish);
        // Array order picks each bar's flag: index i sets only the i-th flag true, and aniDelay is
        // 0.2 × i seconds. So "accuracy" (i = 2) gets isAccuracy and a 0.4 s delay.
        string[] bars = { "lettersUsed", "bestWord", "accuracy", "avgWordLength", "secondsPerWord" };
        for (int i = 0; i < bars.Length; i++)
        {
            finishBarController bar = Add<finishBarController>(bars[i], t.finish);
            (bar.isLettersUsed, bar.isBestWord, bar.isAccuracy, bar.isAvgWordLength, bar.isSecondsPerWord) = (i == 0, i == 1, i == 2, i == 3, i == 4);
            bar.aniDelay = 0.2f * i;
            bar.fillIMG = Add<Image>("fill", bar.gameObject);
            bar.actualTXT = Label("actual", bar.gameObject, "0");
            bar.actualTxtRT = (RectTransform)bar.actualTXT.transform;
            bar.maxTXT = Label("max", bar.gameObject, "0");
            bar.newRecordGO = Label("newRecord", bar.gameObject, "New record!", false).gameObject;
            bar.particlesGO = Obj("particles", bar.gameObject, false);
        }
        finishWordcountController count = Add<finishWordcountController>("finishWordCount", t.finish);
        count.foundWordsTXT = Label("found", count.gameObject, "0");
        count.allWordsTXT = Label("all", count.gameObject, "/ 0");
        Btn("restart", t.finish, () => restart());
        Btn("exit", t.finish, () => exit(), b.word.sendFailWordsNow);
        Btn("feedback", t.finish, () => email());
        return t;
    }

    /// <summary>
    /// Builds the stages scene: the board, then stagesController, then MakeTimer with that
    /// controller's methods, then the field copies. Found words on the finish list get the (255,
    /// 204, 0) background, and suggested words get white with grey (128) text.
    /// </summary>
    static void Stages()
    {
        Board b = MakeBoard();
        stagesController stages = b.controller.AddComponent<stagesController>();
        Timer t = MakeTimer(b, stages.pauseGame, stages.continueGame, stages.shuffleLetters, stages.restartGame, stages.exitGame, stages.sendEmail);
        (stages.letterPrefabGO, stages.letterAreaGO, stages.letterSlotGO, stages.wordGO, stages.loadingGO, stages.wordPrefabGO) =
            (b.letterPrefab, b.letterArea, b.slots, b.word.gameObject, b.loading, b.wordPrefab);
        (stages.wordListContentGO, stages.wordListCoverGO, stages.shufflingSND, stages.gooAds) = (b.wordListContent, b.wordListCover, b.shuffling, b.ads);
        (stages.levelSuccessSND, stages.clock_tick, stages.letterBaseBroken) = (new AudioClip(), b.tick, new Sprite { name = "broken" });
        (stages.clockTickTackGO, stages.clockAlarmGO, stages.tutorialGO, stages.pausePanelGO, stages.finishPanelGO, stages.finishWordlistContentGO) =
            (t.clock, t.alarm, t.tutorial, t.pause, t.finish, t.finishWords);
        (stages.screenshotTarget, stages.screenshotTexture) = (t.screenshotTarget, t.screenshot);
        (stages.finishWordFoundBGCOL, stages.finishWordTextFoundCOL, stages.finishWordSuggestedBGCOL, stages.finishWordSuggestedTextCOL) =
            (new Color32(255, 204, 0, 255), new Color32(0, 0, 0, 255), new Color32(255, 255, 255, 255), new Color32(128, 128, 128, 255));
        stages.videoAds = b.controller.AddComponent<videoAdsController>();
        stages.levelNPanelGO = Obj("stageNumber", b.canvas, false);
        stages.levelNPanelGO.AddComponent<Animation>();
        stages.levelNTXT = Label("text", stages.levelNPanelGO, "Stage #");
        lvlNrDisplay stage = Add<lvlNrDisplay>("stage", b.canvas);
        stage.lvlNr = stage.gameObject.AddComponent<Text>();
        // This scene adds only enter and delete. Shuffle comes from MakeTimer, and there is no
        // clear button.
        Btn("enter", b.canvas, b.word.sendWord);
        Btn("delete", b.canvas, b.word.delLetter);
        Add<missedWordsController>("missedWords", t.finish);
        Tutorial(b, "tutorial_stages", t.tutorial);
    }

    /// <summary>
    /// Builds the timed scene the way Stages does, but without the stage number, video ads, missed
    /// words, or enter and delete buttons. It adds a word counter and a hidden typing cover.
    /// </summary>
    static void Timed()
    {
        Board b = MakeBoard();
        timedController timed = b.controller.AddComponent<timedController>();
        Timer t = MakeTimer(b, timed.pauseGame, timed.continueGame, timed.shuffleLetters, timed.restartGame, timed.exitGame, timed.sendEmail);
        (timed.letterPrefabGO, timed.letterAreaGO, timed.letterSlotGO, timed.wordGO, timed.loadingGO, timed.wordPrefabGO) =
            (b.letterPrefab, b.letterArea, b.slots, b.word.gameObject, b.loading, b.wordPrefab);
        (timed.wordListContentGO, timed.wordListCoverGO, timed.shufflingSND, timed.gooAds, timed.clock_tick) = (b.wordListContent, b.wordListCover, b.shuffling, b.ads, b.tick);
        (timed.clockTickTackGO, timed.clockAlarmGO, timed.tutorialGO, timed.pausePanelGO, timed.finishPanelGO, timed.finishWordlistContentGO) =
            (t.clock, t.alarm, t.tutorial, t.pause, t.finish, t.finishWords);
        (timed.screenshotTarget, timed.screenshotTexture) = (t.screenshotTarget, t.screenshot);
        (timed.finishWordBGCOL, timed.finishWordFoundBGCOL, timed.finishWordTextFoundCOL) =
            (new Color32(255, 255, 255, 255), new Color32(255, 204, 0, 255), new Color32(0, 0, 0, 255));
        WordCount(b);
        // The typing cover starts hidden, and the typed-word controller holds it as typingCoverGO.
        b.word.typingCoverGO = Obj("typingCover", b.canvas, false);
        Tutorial(b, "tutorial_timed", t.tutorial);
    }
}

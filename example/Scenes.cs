// The scenes, built in code with the game's classes and each field that a script reads set as a scene would.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Velvevel.TheFinal.Gameplay;

/// <summary>
/// Each builder runs inside Engine.Load while loading is set, so SetActive only records the flag
/// and no script wakes until the whole scene exists. Load then wakes the active roots. A builder
/// can therefore hide panels after filling them without any OnDisable running.
/// </summary>
public static class Scenes
{
    /// <summary>The Text that the player types the answer into.</summary>
    public const string InputField = "input";

    public static void Register()
    {
        // Index 0 is the title, 1 the classroom and 2 the closing chat. The sceneLoad.level and
        // ReloadScene.sceneID values below refer to these numbers.
        Engine.Register(0, Title);
        Engine.Register(1, Classroom);
        // Chat(2, true, 0, 1) builds a visible panel (alpha 1) whose confirm button loads index 0,
        // the title, with process 2 and auto set. beginTime 1 is then set on the returned showBox.
        Engine.Register(2, () => Chat(2, true, 0, 1).beginTime = 1);
    }

    static void Title()
    {
        // The menuManager exists first so that its begin and quit methods can be bound as the
        // click listeners of the start and quit buttons.
        var menu = new GameObject("menuManager").AddComponent<menuManager>();
        GameObject begin = Ui("panel_begin", null);
        begin.AddComponent<CanvasGroup>();
        Btn("start", begin.transform, "开始", menu.begin);
        Btn("quit", begin.transform, "退出", menu.quit);
        Ui("_background", null).AddComponent<Image>();
        // The title also carries a chat panel with alpha 0. It is still active, so Find reaches
        // its confirm button, which loads index 1, the classroom.
        Chat(1, false, 1, 0);
    }

    /// <summary>The chat panel, the dialogue's player and the bubble prefab; confirm_button loads scene next.</summary>
    static showBox Chat(int process, bool auto, int next, float alpha)
    {
        GameObject panel = Ui("panel_chat", null);
        panel.AddComponent<CanvasGroup>().alpha = alpha;
        // roll starts 600 wide and 0 tall, and the scrollbar starts at value 1.
        Ui("roll", panel.transform).GetComponent<RectTransform>().sizeDelta = new Vector2(600, 0);
        Ui("Scrollbar", panel.transform).AddComponent<Scrollbar>().value = 1;
        // Btn gets no action here. The only click listener is the sceneLoad's load, which uses
        // level = next.
        Button confirm = Btn("confirm_button", panel.transform, string.Empty, null);
        confirm.gameObject.AddComponent<buttonText>();
        var load = confirm.gameObject.AddComponent<sceneLoad>();
        load.level = next;
        confirm.onClick.AddListener(load.load);

        GameObject manager = new GameObject("chattingManager");
        // The showBox gets the process number, the auto flag, a "typing" clip on its own
        // AudioSource, and chattingBox as the bubble to copy.
        var show = manager.AddComponent<showBox>();
        show.process = process;
        show.auto = auto;
        show.se = manager.AddComponent<AudioSource>();
        show.se.clip = new AudioClip { name = "typing" };
        // The bubble is built as a root with an Image, a chatBox with limitwidth 300 and a text
        // child. It is then marked as a prefab, which takes it and its child out of Roots, Find
        // and Live, so only its Instantiate copies act.
        show.chattingBox = Ui("chattingBox", null);
        show.chattingBox.AddComponent<Image>();
        show.chattingBox.AddComponent<chatBox>().limitwidth = 300;
        var fitter = Ui("text", show.chattingBox.transform).AddComponent<ContentSizeFitter>();
        fitter.gameObject.AddComponent<Text>();
        fitter.horizontalFit = fitter.verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        Engine.Prefab(show.chattingBox);
        new GameObject("xml").AddComponent<loadXml>();
        return show;
    }

    /// <summary>
    /// The classroom in world units: the camera at the origin sees 13 by 10; the player sits at the bottom,
    /// the classmate's desk stands up and to the right, just above the zone where a note must be aimed.
    /// </summary>
    static void Classroom()
    {
        // All UI hangs under this root canvas, and the x, y given to Ui are offsets within it. For
        // example, the score sits at (-350, 280) and the time at (350, 280).
        GameObject canvas = Ui("canvas", null);
        var game = new GameObject("gameManager").AddComponent<mGameManager>();
        var teacher = game.gameObject.AddComponent<Teacher>();
        game.QuestionAnswers = new[] { 21, 8, 40 };
        game.nextQuestionWait = new[] { 2f, 3f, 3f };
        game.gameTime = 120;
        game.audioSource = game.gameObject.AddComponent<AudioSource>();
        // Named makes bare clips that carry only a name, which AudioSource prints when one is
        // played.
        game.arrival = Named<AudioClip>("arrival1", "arrival2");
        game.scorePanel = Ui("scorePanel", canvas.transform, -350, 280).AddComponent<Text>();
        game.timePanel = Ui("timePanel", canvas.transform, 350, 280).AddComponent<Text>();
        // The receive and transmit buttons get no listeners here. The same Button objects are
        // handed to the player below.
        Button receive = Btn("receive", canvas.transform, "接收答案", null);
        game.receiveButton = receive.gameObject;
        game.transmitButtons = Ui("transmitButtons", canvas.transform, 0, -250);
        Button note = Btn("method01", game.transmitButtons.transform, "传纸条", null);
        Button metronome = Btn("method02", game.transmitButtons.transform, "打节拍", null);
        // Blank is a half-transparent black overlay, inactive at the start. The player is given
        // the same object.
        game.Blank = Ui("blank", canvas.transform);
        game.Blank.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        game.Blank.SetActive(false);

        game.GameOverMenu = Ui("GameOverMenu", canvas.transform);
        var menu = game.GameOverMenu.AddComponent<GameOverMenuManager>();
        // Each Line is a Text child of the game-over menu.
        Text Line(string name) => Ui(name, menu.transform).AddComponent<Text>();
        menu.EndingLabel = Line("ending");
        menu.Score = Line("finalScore");
        menu.BonusLabel1 = Line("bonusLabel1");
        menu.Bonus1 = Line("bonus1");
        menu.BonusLabel2 = Line("bonusLabel2");
        menu.Bonus2 = Line("bonus2");
        menu.Total = Line("total");
        // Each ending and bonus text list holds a single entry.
        menu.EndinglTextSucceed = new[] { "考完了，老师什么都没发现。" };
        menu.EndingTextFail = new[] { "被老师抓住了！" };
        menu.Bonus1TextPositive = new[] { "答案几乎全对" };
        menu.Bonus1TextNormal = new[] { "对了一半" };
        menu.Bonus1TextNegative = new[] { "错得太多" };
        menu.Bonus2TextPositive = new[] { "一次失误都没有" };
        menu.Bonus2TextNormal = new[] { "有几次失误" };
        menu.Bonus2TextNegative = new[] { "失误太多" };
        // retry reloads index 1, the classroom, and continue loads index 2, the closing chat. Each
        // listener is added after its component so that it can be that component's own method.
        var reload = Btn("retry", menu.transform, "再来一次", null).gameObject.AddComponent<ReloadScene>();
        reload.sceneID = 1;
        reload.GetComponent<Button>().onClick.AddListener(reload.Reload);
        var next = Btn("continue", menu.transform, "继续", null).gameObject.AddComponent<sceneLoad>();
        next.level = 2;
        next.GetComponent<Button>().onClick.AddListener(next.load);
        // The menu is filled first and hidden last.
        game.GameOverMenu.SetActive(false);

        teacher.toleranceBar = Ui("suspicion", canvas.transform, 0, 280).AddComponent<Image>();
        // The teacher's renderer starts at (0, 4) with no sprite. The three orientation entries
        // are bare named Sprites.
        teacher.teacherSprite = Drawn("teacher", null, 0, 4, null);
        teacher.orientation = Named<Sprite>("teacher_facing_class", "teacher_looking_at_player", "teacher_at_blackboard");

        Camera camera = new GameObject("mainCamera").AddComponent<Camera>();
        var view = camera.gameObject.AddComponent<CameraPosition>();
        view.MainCam = camera;
        // The camera sits at the origin. With the default orthographic size 5 on an 800 by 600
        // screen, its view is 10 units tall and 10 × 800 / 600 ≈ 13.3 wide. The three view points
        // lie 0, 1 and 2 units below it, at z -10.
        view.CamPoint = new[] { At("classView", 0, 0, -10), At("deskView", 0, -1, -10), At("metronomeView", 0, -2, -10) };
        // The same curve object is reused by the metronome columns.
        view.curve = AnimationCurve.EaseInOut(0, 0, 1, 1);

        var player = new GameObject("player").AddComponent<PlayerInputManager>();
        var taps = player.gameObject.AddComponent<TapGenerator>();
        player.teacher = teacher;
        player.receiveButton = receive;
        player.buttonMethod01 = note;
        player.buttonMethod02 = metronome;
        player.blank = game.Blank;
        player.PaperObj = Ui("PaperObj", canvas.transform);
        player.PaperObj.AddComponent<Image>();
        // This Text takes the name that Commands looks up for "type". Because PaperObj starts
        // inactive, typing finds no field until PaperObj is shown.
        player.inputText = Ui(InputField, player.PaperObj.transform).AddComponent<Text>();
        player.paperButton = Btn("paperButton", player.PaperObj.transform, "扔纸条", null);
        player.PaperObj.SetActive(false);

        player.mCursor = new GameObject("mCursor");
        // The name is qualified because UnityEngine also defines a Cursor class, and the bare name
        // would be ambiguous.
        var cursor = new GameObject("cursor").AddComponent<Velvevel.TheFinal.Gameplay.Cursor>();
        cursor.transform.SetParent(player.mCursor.transform);
        // Places the four crosshair parts at the corners of a 0.4 square: i = 0 gives (-0.2,
        // -0.2), 1 gives (0.2, -0.2), 2 gives (-0.2, 0.2) and 3 gives (0.2, 0.2).
        for (int i = 0; i < 4; i++) Drawn("part" + i, cursor.transform, i % 2 == 0 ? -0.2f : 0.2f, i < 2 ? -0.2f : 0.2f, "crosshair");
        cursor.mainCam = camera;
        // ValidZone hangs from mCursor beside the cursor, not under it, at mCursor's origin.
        cursor.ValidZone = Drawn("validZone", player.mCursor.transform, 0, 0, "valid_zone");
        cursor.audioSource = cursor.gameObject.AddComponent<AudioSource>();
        cursor.rub = new AudioClip { name = "rub" };
        cursor.fling = new AudioClip { name = "fling" };
        player.mCursor.SetActive(false);

        player.mMetronome = Ui("mMetronome", canvas.transform);
        GameObject panel = Ui("panel", player.mMetronome.transform);
        panel.AddComponent<Image>();
        Ui("frame", panel.transform).AddComponent<Image>();
        // The scroll area is 600 by 100, and each column copy starts 10 by 80.
        taps.MS = Ui("scroll", panel.transform).AddComponent<MetronomeScroll>();
        taps.MS.GetComponent<RectTransform>().sizeDelta = new Vector2(600, 100);
        taps.MS.audioSource = taps.MS.gameObject.AddComponent<AudioSource>();
        taps.MS.knock = new AudioClip { name = "knock" };
        // The column template is built as a root and turned into a prefab once its components are
        // set, so it never shows in the hierarchy or updates itself.
        taps.MS.prefabColumn = Ui("column", null);
        taps.MS.prefabColumn.GetComponent<RectTransform>().sizeDelta = new Vector2(10, 80);
        taps.MS.prefabColumn.AddComponent<Image>();
        var column = taps.MS.prefabColumn.AddComponent<MetronomeColumn>();
        column.speed = 2;
        column.curve = view.curve;
        column.colorNormal = Color.white;
        column.colorMarked = Color.yellow;
        Engine.Prefab(taps.MS.prefabColumn);
        // These three buttons get no listeners here.
        Btn("retry", player.mMetronome.transform, "再听一遍", null);
        Btn("confirm", player.mMetronome.transform, "听懂了", null);
        Btn("submit", player.mMetronome.transform, "发送", null);
        player.mMetronome.SetActive(false);

        // The ball is a prefab too, so the physics step skips its Rigidbody and only its copies
        // fall.
        player.ballPrefab = Drawn("note", null, 0, 0, "paper_ball").gameObject;
        player.ballPrefab.AddComponent<Rigidbody>();
        var ball = player.ballPrefab.AddComponent<paper>();
        ball.upPower = 700;
        ball.xSpeed = 0.05f;
        ball.bingo = 0.3f;
        Engine.Prefab(player.ballPrefab);
        // The ball starts at (0, -3). End 1 at (3, 2.5) is the desk's centre, and end 2 at (-1,
        // -5) lies on the bottom edge of the camera's view.
        player.ballStartPosition = At("ballStartPosition", 0, -3, 0);
        player.ballEndPosition1 = At("ballEndPosition1", 3, 2.5f, 0);
        player.ballEndPosition2 = At("ballEndPosition2", -1, -5, 0);
        // The aim point (3, 1) lies one unit below the desk's bottom edge at y 2.
        player.ValidZonePosition = At("ValidZonePosition", 3, 1, 0);
        // The desk box is 2 by 1 around (3, 2.5), spanning x 2 to 4 and y 2 to 3. It is the
        // scene's only box collider, so Physics2D.Raycast can hit nothing else.
        Drawn("classmateDesk", null, 3, 2.5f, "desk").gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 1);
        player.cameraPosition = view;
        player.gradient = Ui("gradient", canvas.transform).AddComponent<Gradient>();
        player.gradient.gameObject.AddComponent<CanvasGroup>().alpha = 0;

        // The two students stand at (-4, 1) and (4, -1), each with its own sprite names.
        var left = At("studentLeft", -4, 1, 0).gameObject.AddComponent<StudentLeft>();
        left.action = Named<Sprite>("left_writing", "left_yawning", "left_peeking");
        var right = At("studentRight", 4, -1, 0).gameObject.AddComponent<StudentRight>();
        right.action = Named<Sprite>("right_writing", "right_stretching");
    }

    /// <summary>
    /// Makes placeholder assets that carry only a name: Named&lt;Sprite&gt;("a", "b") gives two
    /// Sprites named a and b.
    /// </summary>
    static T[] Named<T>(params string[] names) where T : Object, new() => names.Select(n => new T { name = n }).ToArray();

    /// <summary>
    /// A root transform, so its world and local positions coincide.
    /// </summary>
    static Transform At(string name, float x, float y, float z)
    {
        var t = new GameObject(name).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }

    /// <summary>
    /// The parent is set first and the local position after, so x and y are relative to the parent,
    /// or world units when the parent is null. A null sprite name leaves the renderer empty.
    /// </summary>
    static SpriteRenderer Drawn(string name, Transform parent, float x, float y, string sprite)
    {
        var renderer = new GameObject(name).AddComponent<SpriteRenderer>();
        renderer.transform.SetParent(parent);
        renderer.transform.localPosition = new Vector3(x, y, 0);
        if (sprite != null) renderer.sprite = new Sprite { name = sprite };
        return renderer;
    }

    /// <summary>
    /// The RectTransform must be added before SetParent. Adding it replaces the Transform at index
    /// 0, and the new one starts with no parent, so parenting done first would be lost.
    /// </summary>
    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Each button gets a child Text named label holding its caption. A click action is attached
    /// only when one is given.
    /// </summary>
    static Button Btn(string name, Transform parent, string label, UnityAction onClick)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        Ui("label", button.transform).AddComponent<Text>().text = label;
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}

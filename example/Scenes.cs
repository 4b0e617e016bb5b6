// The scenes, built in code with the game's classes and each field that a script reads set as a scene would.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The Text that the player types the answer into.</summary>
    public const string InputField = "input";

    public static void Register()
    {
        Engine.Register(0, Title);
        Engine.Register(1, Classroom);
        Engine.Register(2, () => Chat(2, true, 0, 1).beginTime = 1);
    }

    static void Title()
    {
        var menu = new GameObject("menuManager").AddComponent<menuManager>();
        GameObject begin = Ui("panel_begin", null);
        begin.AddComponent<CanvasGroup>();
        Btn("start", begin.transform, "开始", menu.begin);
        Btn("quit", begin.transform, "退出", menu.quit);
        Ui("_background", null).AddComponent<Image>();
        Chat(1, false, 1, 0);
    }

    /// <summary>The chat panel, the dialogue's player and the bubble prefab; confirm_button loads scene next.</summary>
    static showBox Chat(int process, bool auto, int next, float alpha)
    {
        GameObject panel = Ui("panel_chat", null);
        panel.AddComponent<CanvasGroup>().alpha = alpha;
        Ui("roll", panel.transform).GetComponent<RectTransform>().sizeDelta = new Vector2(600, 0);
        Ui("Scrollbar", panel.transform).AddComponent<Scrollbar>().value = 1;
        Button confirm = Btn("confirm_button", panel.transform, string.Empty, null);
        confirm.gameObject.AddComponent<buttonText>();
        var load = confirm.gameObject.AddComponent<sceneLoad>();
        load.level = next;
        confirm.onClick.AddListener(load.load);

        GameObject manager = new GameObject("chattingManager");
        var show = manager.AddComponent<showBox>();
        show.process = process;
        show.auto = auto;
        show.se = manager.AddComponent<AudioSource>();
        show.se.clip = new AudioClip { name = "typing" };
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

    static void Classroom() { }

    static GameObject Ui(string name, Transform parent, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Button Btn(string name, Transform parent, string label, UnityAction onClick)
    {
        var button = Ui(name, parent).AddComponent<Button>();
        Ui("label", button.transform).AddComponent<Text>().text = label;
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}

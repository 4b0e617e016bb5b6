/*
 * Plays the title and chat scene and the epilogue frame by frame, acting only through Commands.Do,
 * and checks the chat bubbles against the chapter text held by talk.instance. Each test calls
 * Scenes.Register and Engine.Load before stepping with Engine.Step or Engine.Run. Parallel runs
 * are off for the assembly because the tests share static state, such as the objects
 * GameObject.Find sees, talk.instance, Console.Out and Engine.quitRequested.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The title and chat scene and the epilogue, played through the example's commands.</summary>
public class ChatTests
{
    /// <summary>
    /// Direct children of roll, one per bubble shown; if no object named roll exists, the transform
    /// access throws.
    /// </summary>
    static Transform[] Bubbles() => GameObject.Find("roll").transform.Cast<Transform>().ToArray();

    /// <summary>Each bubble shows its line with its speaker's colour and side, below the one before.</summary>
    static void AssertChapter(int number)
    {
        string[] lines = talk.instance.getChap(number).dialog;
        Transform[] bubbles = Bubbles();
        Assert.Equal(lines.Length, bubbles.Length);
        for (int i = 0; i < lines.Length; i++)
        {
            char speaker = lines[i][0];
            Image image = bubbles[i].GetComponent<Image>();
            string text = bubbles[i].GetComponentInChildren<Text>().text;
            // A, B or C lines lose that first letter and any other line is shown whole in
            // parentheses, so "Ahi" shows "hi" and "xyz" shows "(xyz)".
            Assert.Equal("ABC".Contains(speaker) ? lines[i].Substring(1) : "(" + lines[i] + ")", text);
            Assert.Equal(speaker == 'A' ? Color.yellow : speaker == 'B' ? Color.cyan : Color.white, image.color);
            if (speaker == 'C') Assert.True(bubbles[i].localPosition.x > 0);
            if (speaker == 'A' || speaker == 'B') Assert.True(bubbles[i].localPosition.x < 0);
            // After a bubble at y = -10 with height 40, the next y must be below -30.
            if (i > 0) Assert.True(bubbles[i].localPosition.y < bubbles[i - 1].localPosition.y - bubbles[i - 1].GetComponent<RectTransform>().sizeDelta.y / 2);
        }
        Assert.Equal(0, GameObject.Find("Scrollbar").GetComponent<Scrollbar>().value);
        Assert.Equal("准备就绪了。", GameObject.Find("confirm_button").transform.GetComponentInChildren<Text>().text);
    }

    [Fact]
    public void StartFadesInTheChatPlaysChapterOneAndConfirmLoadsTheClassroom()
    {
        Scenes.Register();
        Engine.Load(0);
        Engine.Step();
        Assert.Null(GameObject.Find("roll"));
        Commands.Do("press start");
        Engine.Step();
        Commands.Do("press start");
        Engine.Run(3);
        Assert.Null(GameObject.Find("panel_begin"));
        Assert.Equal(-400, GameObject.Find("_background").transform.localPosition.x, 0);
        Assert.True(GameObject.Find("panel_chat").GetComponent<CanvasGroup>().alpha > 0.99f);

        TextWriter previous = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // When the confirm label switches, the bubble count must equal the index of the first C
        // line, so every line before it is already shown.
        int firstC = Array.FindIndex(talk.instance.getChap(1).dialog, l => l[0] == 'C');
        Text label = GameObject.Find("confirm_button").transform.GetComponentInChildren<Text>();
        // Bounded at 600 frames so that a label that never switches fails the asserts instead of
        // looping.
        for (int n = 0; n < 600 && label.text != "正在输入..."; n++) Engine.Step();
        Assert.Equal(firstC, Bubbles().Length);
        Assert.Contains("♪ typing", output.ToString());
        Console.SetOut(previous);

        Assert.False(GameObject.Find("confirm_button").GetComponent<Button>().interactable);
        Commands.Do("wait 20");
        AssertChapter(1);
        Assert.True(GameObject.Find("confirm_button").GetComponent<Button>().interactable);
        Commands.Do("press confirm_button");
        Engine.Step();
        Assert.NotNull(GameObject.Find("gameManager"));
    }

    [Fact]
    public void TheEpiloguePlaysChapterTwoByItselfSkippingAnEmptyLine()
    {
        Scenes.Register();
        Engine.Load(2);
        talk.chapter chapter = talk.instance.getChap(2);
        string[] lines = chapter.dialog;
        // Prepends an empty line to check that it is skipped without a bubble; the original array
        // goes back before AssertChapter, which reads each line's first character and would throw
        // on an empty one.
        chapter.dialog = lines.Prepend(string.Empty).ToArray();
        Engine.Run(0.5f);
        Assert.Empty(Bubbles());
        Engine.Run(15);
        chapter.dialog = lines;
        AssertChapter(2);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Scenes.Register();
        Engine.Load(0);
        Engine.Step();
        Commands.Do("press quit");
        Assert.True(Engine.quitRequested);
        // The flag is static, so it is cleared for later tests.
        Engine.quitRequested = false;
    }
}

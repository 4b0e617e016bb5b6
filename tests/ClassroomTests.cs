/*
 * Builds scene 1 with UnityEngine.Random seeded per test and plays it through Commands.Do and
 * frame steps, checking the score panel, the teacher's Tolerance and the end menu. Until steps
 * frames until a condition holds or a time limit passes, then asserts. Receive and Throw chain the
 * presses of one turn, while Game, Teacher and Menu look up components through
 * mGameManager.instance on every read, so no reference outlives a scene load.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Velvevel.TheFinal.Gameplay;
using Xunit;

/// <summary>Scene 1 as the example builds it, with Random seeded, played through the example's commands.</summary>
public class ClassroomTests
{
    static mGameManager Game => mGameManager.instance;
    static Teacher Teacher => Game.GetComponent<Teacher>();
    static GameOverMenuManager Menu => Game.GameOverMenu.GetComponent<GameOverMenuManager>();
    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;

    static void Load(int seed)
    {
        // Seeding comes before the scene is built so that draws made while loading use the seeded
        // sequence.
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        Engine.Load(1);
        Engine.Step();
    }

    static void Until(Func<bool> condition, float seconds)
    {
        // The limit counts 60 steps per second, so 5 s allows 300 steps; the final assert makes a
        // timeout fail.
        for (int n = 0; n < seconds * 60 && !condition(); n++) Engine.Step();
        Assert.True(condition());
    }

    static void Receive()
    {
        Until(() => GameObject.Find("receive") != null, 5);
        Commands.Do("press receive");
        Commands.Do("press confirm");
    }

    /// <summary>Types the answer, aims at the valid zone and throws when the teacher's facing suits.</summary>
    static void Throw(string answer, string mouse, Func<int, bool> facing)
    {
        Receive();
        Commands.Do("press method01");
        // A null answer skips typing and sends the note empty.
        if (answer != null) Commands.Do("type " + answer);
        Commands.Do("press paperButton");
        // 580 360 aims at the zone ending at ballEndPosition1, and 20 20 at ballEndPosition2.
        Commands.Do("mouse " + mouse);
        Commands.Do("wait 6");
        // Waits up to 30 s for currentDirection to satisfy facing: the tests wait for 2 when the
        // throw should score and for any other value when it should be caught.
        Until(() => facing(Teacher.currentDirection), 30);
        Commands.Do("click");
    }

    /// <summary>
    /// Only active children count, so inactive columns under scroll are left out.
    /// </summary>
    static MetronomeColumn[] Columns() => GameObject.Find("scroll").transform.Cast<Transform>()
        .Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<MetronomeColumn>()).ToArray();

    [Fact]
    public void ReceiveAndSendByMetronome()
    {
        Load(1);
        Until(() => GameObject.Find("receive") != null, 5);
        Commands.Do("press receive");
        var taps = GameObject.Find("player").GetComponent<TapGenerator>();
        Until(() => Columns().Length == 4, 10);
        Assert.Equal(new[] { true, true, true, false }, Columns().Select(c => c.marked));
        // With seed 1 the first pass marks three columns of four, and a retry then resets
        // Tolerance to 0.
        Commands.Do("press retry");
        Assert.Equal(0, Teacher.Tolerance);
        Until(() => !taps.isPlaying, 10);
        Commands.Do("wait 0.5");
        // Once the taps finish, all five columns are marked, and a retry restarts the taps and
        // lifts Tolerance above 19.
        Assert.Equal(5, Columns().Length);
        Assert.All(Columns(), c => Assert.True(c.marked));
        Commands.Do("press retry");
        Assert.True(taps.isPlaying);
        Assert.True(Teacher.Tolerance > 19);

        Commands.Do("press confirm");
        Assert.Null(GameObject.Find("scroll"));
        Commands.Do("press method02");
        foreach (int digit in new[] { 2, 1 })
        {
            // Each digit takes digit + 1 Space presses with 2.5 s between digits, so three presses
            // then two enter 2 and 1.
            for (int i = 0; i <= digit; i++) Commands.Do("key Space");
            Commands.Do("wait 2.5");
        }
        Commands.Do("press submit");
        Assert.Equal("100", Shown("scorePanel"));
        Until(() => GameObject.Find("receive") != null, 5);

        Commands.Do("press receive");
        Commands.Do("wait 0.5");
        Commands.Do("press confirm");
        Engine.Step();
        // Receiving again and confirming moves the camera down to a y between -1.9 and -1.1.
        Assert.InRange(GameObject.Find("mainCamera").transform.position.y, -1.9f, -1.1f);
    }

    [Fact]
    public void SendByNote()
    {
        Load(2);
        Throw("21", "580 360", d => d == 2);
        GameObject note = GameObject.Find("note");
        Assert.Equal("ballEndPosition1", note.GetComponent<paper>().pointB.gameObject.name);
        Until(() => !note.activeSelf, 5);
        Assert.Equal("100", Shown("scorePanel"));

        Throw(null, "580 360", d => d == 2);
        Assert.Equal("100", Shown("scorePanel"));

        float before = Teacher.Tolerance;
        Throw("40", "20 20", d => d == 2);
        note = GameObject.Find("note");
        Assert.Equal("ballEndPosition2", note.GetComponent<paper>().pointB.gameObject.name);
        Until(() => !note.activeSelf, 5);
        // The answer 40 aimed at the second zone raises Tolerance by more than 30, and the end
        // menu then shows 100 with a zero second bonus.
        Assert.True(Teacher.Tolerance > before + 30);
        Commands.Do("wait 1.5");
        Assert.Equal("100", Menu.Score.text);
        Assert.Equal("0", Menu.Bonus2.text);
    }

    [Fact]
    public void TheTeacherCatchesAThrowWhileFacingTheClass()
    {
        Load(3);
        Throw("21", "580 360", d => d != 2);
        Engine.Step();
        // Being caught fills suspicion at once, and the fail text follows with Bonus2 hidden.
        Assert.Equal(1, GameObject.Find("suspicion").GetComponent<Image>().fillAmount);
        Commands.Do("wait 1.5");
        Assert.Contains(Menu.EndingLabel.text, Menu.EndingTextFail);
        Assert.False(Menu.Bonus2.gameObject.activeSelf);

        Receive();
        Commands.Do("press method02");
        Commands.Do("key Space");
        Assert.Empty(Columns());
    }

    [Fact]
    public void WhenTheClockRunsOutTheEndScreenTotalsTheScore()
    {
        Load(4);
        Commands.Do("wait 119");
        Assert.Null(GameObject.Find("GameOverMenu"));
        Commands.Do("wait 2.5");
        Assert.Contains(Menu.EndingLabel.text, Menu.EndinglTextSucceed);
        // No menu exists at 119 s; by 121.5 s it totals 0 - 50 + 350 = 300.
        Assert.Equal(new[] { "0", "-50", "350", "300" }, new[] { Menu.Score, Menu.Bonus1, Menu.Bonus2, Menu.Total }.Select(t => t.text));

        Commands.Do("press retry");
        Engine.Step();
        Assert.Null(GameObject.Find("GameOverMenu"));
        // Retry restarts the clock at 120, and continue after it runs out loads the chat scene.
        Assert.Equal("120", Shown("timePanel"));
        Commands.Do("wait 122");
        Commands.Do("press continue");
        Engine.Step();
        Assert.NotNull(GameObject.Find("panel_chat"));
    }

    [Theory]
    [InlineData(0.8f, 0, true, "50", "350")]
    [InlineData(0.5f, 5, true, "0", "0")]
    [InlineData(0.4f, 10, true, "-50", "-50")]
    public void BonusTiersFollowAccuracyAndMistakes(float accuracy, int mistakes, bool success, string bonus1, string bonus2)
    {
        Load(5);
        // The second argument stays 3 in every case; for 0.8 accuracy with no mistakes, the total
        // is 100 + 50 + 350 = 500.
        Menu.UpdateMenu(100, 3, mistakes, accuracy, success);
        Assert.Equal(bonus1, Menu.Bonus1.text);
        Assert.Equal(bonus2, Menu.Bonus2.text);
        Assert.Equal((100 + int.Parse(bonus1) + int.Parse(bonus2)).ToString(), Menu.Total.text);
    }

    [Fact]
    public void GFadesTheGradientAndStudentsChangeSprite()
    {
        Load(6);
        var group = GameObject.Find("gradient").GetComponent<CanvasGroup>();
        Commands.Do("key G");
        Commands.Do("wait 1.1");
        // Each G press fades the gradient the other way within 1.1 s, first to 1 and then back to
        // 0.
        Assert.Equal(1, group.alpha);
        Commands.Do("key G");
        Commands.Do("wait 1.1");
        Assert.Equal(0, group.alpha);

        var student = GameObject.Find("studentLeft").GetComponent<StudentLeft>();
        var renderer = student.GetComponent<SpriteRenderer>();
        Sprite first = renderer.sprite;
        // The sprite must change within three times maxDuration seconds.
        Until(() => renderer.sprite != first, student.maxDuration * 3);
    }
}

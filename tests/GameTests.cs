/*
 * Drives the game through Host's Register, Command and Run as a typed session would, then checks
 * the scene objects, the PublicValue statics, PlayerPrefs and the captured Debug.Log output. The
 * constructor re-registers prefabs and scenes and resets the statics the game changes, since they
 * outlive scenes and tests. Open and Play both end with Run, so every check sees settled frames,
 * and Tap turns a card ID into the screen number that Command expects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using MyPublic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example host's scenes and commands, as a user does.
public class GameTests
{
    private readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        Host.Register();
        // The stub's Debug.Log writes to standard error, so this captures the ad messages the
        // tests look for.
        Console.SetError(log);
        PublicValue.winCardCouples = 1;
        PublicValue.life_remain = 3;
        PublicValue.score_sum_hard = 0;
        // Zero display time keeps Open short; the timing test sets its own value.
        PublicValue.time_interval_hard = 0;
    }

    private static void Open(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Run(screen => { });
    }

    private static void Play(string line)
    {
        Host.Command(line);
        Host.Run(screen => { });
    }

    // Taps the first card that carries this ID.
    private static Card Tap(int id)
    {
        List<Card> cards = Host.Cards();
        // FindIndex is 0-based and the screen is 1-based. With no card of that ID, FindIndex gives
        // -1, playing "0" does nothing and First then throws; ID 0 picks the first card that needs
        // no tap.
        Play((cards.FindIndex(c => c.ID == id) + 1).ToString());
        return cards.First(c => c.ID == id);
    }

    private static List<string> Faces()
    {
        return Host.Cards().Select(c => c.GetComponent<Image>().sprite.name).ToList();
    }

    private static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    private static string Dialog(string prefab)
    {
        return string.Join("|", new[] { "Title", "Content", "Sure/ok", "Cancle/cancel" }
            .Select(path => GameObject.Find("Canvas/" + prefab + "(Clone)/" + path)).Where(o => o != null)
            .Select(o => o.GetComponent<Text>().text));
    }

    [Fact]
    public void HomeTogglesSetTheModeAndShowItsSavedBest()
    {
        PlayerPrefs.SetInt("score_best", 70);
        PlayerPrefs.SetInt("score_best_hard", 300);
        // The mode starts at 1 so that the check after Open shows the home scene itself sets it
        // back to 0.
        PublicValue.mode = 1;
        Open("home");
        Assert.Equal(0, PublicValue.mode);
        Assert.Equal(" 最高分\n   70", Label("Canvas/Image/bestscore"));
        Play("hard");
        Assert.Equal(1, PublicValue.mode);
        Assert.Equal(" 最高分\n   300", Label("Canvas/Image/bestscore"));
        Play("easy");
        Assert.Equal(0, PublicValue.mode);
        Assert.Equal(" 最高分\n   70", Label("Canvas/Image/bestscore"));
    }

    [Theory]
    [InlineData("hard", 3, 16)]
    [InlineData("hard2", 9, 25)]
    [InlineData("hard3", 13, 36)]
    public void StartShowsTheNumberedCardsForAWhileThenTurnsThemBack(string scene, int level, int count)
    {
        PublicValue.winCardCouples = level;
        PublicValue.score_sum_hard = 250;
        PublicValue.life_remain = 2;
        PublicValue.time_interval_hard = 0.2f;
        Stopwatch clock = Stopwatch.StartNew();
        List<(double time, List<string> faces)> seen = new List<(double, List<string>)>();
        SceneManager.LoadScene(scene);
        // Whenever the printed screen changes, the faces are recorded with the time, giving when
        // the answer first showed and when the last change came.
        Host.Run(screen => seen.Add((clock.Elapsed.TotalSeconds, Faces())));

        Assert.Equal(" 关卡\n   " + level, Label("Canvas/game_pic/game_text_bg/level"));
        Assert.Equal(" 分数\n   250", Label("Canvas/game_pic/game_text_bg/score"));
        Assert.Equal(" 生命\n   2", Label("Canvas/game_pic/game_text_bg/life"));
        List<Card> cards = Host.Cards();
        Assert.Equal(count, cards.Count);
        Assert.Equal(Enumerable.Range(1, level), cards.Select(c => c.ID).Where(id => id != 0).OrderBy(id => id));
        List<string> answer = cards.Select(c => c.ID == 0 ? "?" : c.ID.ToString()).ToList();
        // The answer grid puts each card's ID on it and ? on ID 0. It must first appear at least 1
        // s after the load and stay for at least the 0.2 s set above before the cards turn back.
        double shown = seen.First(s => s.faces.SequenceEqual(answer)).time;
        double hidden = seen.Last().time;
        Assert.True(shown >= 1.0 && hidden - shown >= 0.2, shown + " " + hidden);
        Assert.All(Faces(), face => Assert.Equal("?", face));
        Assert.Contains("load the full-screen video ad", log.ToString());
    }

    [Fact]
    public void TapsInOrderScoreFiftyAndSaveOnlyABeatenBest()
    {
        PublicValue.winCardCouples = 3;
        PublicValue.score_sum_hard = 100;
        PublicValue.score_best_hard = 120;
        // The static and the saved best are set to agree. A tap adds 50, so 150 beats 120 and is
        // saved, while the later 200 does not beat 1000.
        PlayerPrefs.SetInt("score_best_hard", 120);
        Open("hard");

        Tap(1);
        Assert.Equal(150, PublicValue.score_sum_hard);
        Assert.Equal(" 分数\n   150", Label("Canvas/game_pic/game_text_bg/score"));
        Assert.Equal(150, PlayerPrefs.GetInt("score_best_hard"));

        PublicValue.score_best_hard = 1000;
        PlayerPrefs.SetInt("score_best_hard", 1000);
        Tap(2);
        Assert.Equal(200, PublicValue.score_sum_hard);
        Assert.Equal(1000, PlayerPrefs.GetInt("score_best_hard"));
        Assert.Equal(Host.Cards().Select(c => c.ID is 1 or 2 ? c.ID.ToString() : "?"), Faces());
    }

    [Theory]
    [InlineData("hard", 1, "hard")]
    [InlineData("hard", 8, "hard2")]
    [InlineData("hard2", 12, "hard3")]
    [InlineData("hard3", 13, "hard3")]
    public void ClearingALevelRaisesItAndLoadsTheNextScene(string scene, int level, string next)
    {
        PublicValue.winCardCouples = level;
        Open(scene);
        for (int id = 1; id <= level; id++)
        {
            Tap(id);
        }
        // The gain is 50 per level, so level 8 shows 400.
        Assert.Equal(" 恭喜过关|分数 + " + 50 * level + " |下一关", Dialog("MessageBox"));
        // A tap while the dialog is open must leave the lives at 3.
        Tap(1);
        Assert.Equal(3, PublicValue.life_remain);

        Play("ok");
        // Per the data, hard leads to hard2 after level 8 and hard2 to hard3 after level 12, while
        // hard3 reloads itself.
        Assert.Equal(next, SceneManager.GetActiveScene().name);
        Assert.Equal(level + 1, PublicValue.winCardCouples);
        Assert.Equal(level + 1, Host.Cards().Count(c => c.ID != 0));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(3)]
    [InlineData(1)]
    public void AMissCostsALifeAndReplaysTheLevel(int missed)
    {
        PublicValue.winCardCouples = 3;
        Open("hard");
        Tap(1);
        // After a correct first tap, missed 0 taps a card that needs no tap, 3 skips ahead of 2,
        // and 1 repeats a tap.
        Card tapped = Tap(missed);
        Assert.Equal(2, PublicValue.life_remain);
        Assert.Equal(" 生命\n   2", Label("Canvas/game_pic/game_text_bg/life"));
        Assert.Equal(" 过关失败|分数 + 50 |游戏继续", Dialog("MessageBox"));
        // After a miss, every numbered card shows its number, the tapped card shows x and the rest
        // show ?; with missed 1, card 1 shows x.
        List<string> faces = Host.Cards().Select(c => c == tapped ? "x" : c.ID == 0 ? "?" : c.ID.ToString()).ToList();
        Assert.Equal(faces, Faces());

        // While the dialog is open, taps do nothing.
        Tap(2);
        Assert.Equal(50, PublicValue.score_sum_hard);
        Assert.Equal(faces, Faces());

        Play("ok");
        Assert.Equal("hard", SceneManager.GetActiveScene().name);
        Assert.Equal(3, PublicValue.winCardCouples);
        Assert.Equal(2, PublicValue.life_remain);
        Assert.All(Faces(), face => Assert.Equal("?", face));
    }

    [Theory]
    [InlineData("ok", "hard", 1, true)]
    [InlineData("cancel", "home", 3, false)]
    public void AMissOnTheLastLifeOffersReviveOrEnd(string choice, string scene, int lives, bool adShown)
    {
        PublicValue.winCardCouples = 2;
        PublicValue.life_remain = 1;
        Open("hard");
        Tap(2);
        Assert.Equal(0, PublicValue.life_remain);
        Assert.Equal(" 游戏结束|维兔官方送来回血机会\n支持一下，谢谢!|原地复活|结束游戏", Dialog("MessageBox2"));

        Play(choice);
        // Only reviving shows the ad; ending goes home with 3 lives, and neither choice changes
        // the level.
        Assert.Equal(adShown, log.ToString().Contains("show the full-screen video ad"));
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(lives, PublicValue.life_remain);
        Assert.Equal(2, PublicValue.winCardCouples);
    }

    [Fact]
    public void ClearingLevel18FinishesTheGame()
    {
        PublicValue.winCardCouples = 18;
        Open("hard3");
        for (int id = 1; id <= 18; id++)
        {
            Tap(id);
        }
        // Clearing level 18 opens the final dialog, and its ok returns home.
        Assert.Equal(" 恭喜通关|您是第1位完成的选手|游戏结束", Dialog("MessageBox"));
        Play("ok");
        Assert.Equal("home", SceneManager.GetActiveScene().name);
    }
}

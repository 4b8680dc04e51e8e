/*
 * Walks the loading, home and menu scenes and their overlays through typed commands. It checks
 * scene names, alphas, positions, scales, printed log lines and how reward handlers are hooked up.
 * Each test loads a scene, lets simulated seconds pass with "wait", and reads state through
 * GameObject lookups, which see only active objects. Alpha, Moves and Turn are small probes: an
 * object's opacity, whether anything moved during a span of frames, and page turns replayed as
 * TurnPage's commands.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The loading and home screens, Play, the back key, the menu book, choosing a food, scene changes and overlays.</summary>
public class JobTestsMenu : GameTest
{
    /// <summary>
    /// One page turn as commands joined by '|'. Turn splits them back into separate lines.
    /// </summary>
    const string TurnPage = "press BookRight|move -3 -0.5|release|wait 0.5";

    static float Alpha(string path)
    {
        GameObject go = Find(path);
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        // Prefers a CanvasGroup's alpha and otherwise uses the Graphic's color alpha. The object
        // must exist and carry one of the two.
        return group != null ? group.alpha : go.GetComponent<Graphic>().color.a;
    }

    /// <summary>Whether one of the objects leaves its current place at some frame within the time.</summary>
    static bool Moves(float seconds, params Transform[] objects)
    {
        Vector3[] start = objects.Select(t => t.position).ToArray();
        bool moved = false;
        // Time grows by one frame time per step, so about seconds / FrameTime frames run; float
        // rounding can add one more.
        for (float time = 0f; time < seconds; time += Engine.FrameTime)
        {
            Engine.Frame();
            for (int i = 0; i < objects.Length; i++)
            {
                // A move counts once any object is more than 0.01 from its start, and a later
                // return to the start does not undo it.
                moved |= Vector3.Distance(objects[i].position, start[i]) > 0.01f;
            }
        }
        return moved;
    }

    static string Turn(int pages)
    {
        // For 2 pages, the command list is TurnPage's four commands twice, in order.
        return Play(Enumerable.Repeat(TurnPage, pages).SelectMany(s => s.Split('|')).ToArray());
    }

    [Fact]
    public void Job01_Loading()
    {
        Load("Loading");
        Assert.Equal(60, Application.targetFrameRate);
        Play("wait 0.6");
        Assert.Equal(1f, Alpha("LoadingCanvas"), 2);
        Assert.Equal("Loading", Scene());

        Play("wait 5.2");
        Assert.Equal("HomeScene", Scene());
        // With the saved data cleared for each test, ads are not marked as removed.
        Assert.False(PluginManager.Instance.IsAdRemovedByIAP);
        // After the switch to HomeScene the loading canvas is still present, and it is gone one
        // second later.
        Assert.NotNull(Find("LoadingCanvas"));
        Assert.NotNull(Find("Foods"));

        Play("wait 1");
        Assert.Null(Find("LoadingCanvas"));
        Assert.Equal("HomeScene", Scene());
    }

    [Fact]
    public void Job02_HomeScreen()
    {
        Load("HomeScene");
        string early = Play("wait 0.3", "click MoreGamesButton");
        // A click 0.3 s in prints nothing about more games. After 3.8 s the same click enters the
        // module and shows them.
        Assert.DoesNotContain("show more games", early);
        string later = Play("wait 3.5", "click MoreGamesButton");
        Assert.Contains("enter module test0.0_home", later);
        Assert.Contains("MoreGameManagerScript: show more games (2)", later);
        Assert.Contains(Object.FindObjectsOfType<AudioSource>(), s => s.clip.name == "home_bg" && s.loop && s.isPlaying);

        Vector3[] landed = { new Vector3(-5.5f, -1.5f), new Vector3(5.5f, -1.5f), new Vector3(-3f, -3.6f) };
        for (int i = 0; i < 3; i++)
        {
            Transform food = Find("food" + i).transform;
            // The three foods must have landed on their spots, within 0.01, at full scale.
            Assert.True(Vector3.Distance(landed[i], food.position) < 0.01f, food.name + " at " + food.position);
            Assert.Equal(1f, food.localScale.x, 2);
        }
        Assert.Equal("LogoIn", Find("logo").GetComponent<Animator>().lastTrigger);
        Assert.Equal(new Vector3(0f, -150f), Find("PlayButton").transform.localPosition);

        Play("wait 2");
        // Once settled, the two foods rest for at least 0.1 s and then move again within 1.2 s.
        Assert.False(Moves(0.1f, Find("food0").transform, Find("food1").transform));
        Assert.True(Moves(1.2f, Find("food0").transform, Find("food1").transform));
    }

    [Fact]
    public void Job03_Play()
    {
        Load("HomeScene");
        Play("wait 0.1");
        // GameObject.Find skips inactive objects, so null here means the shop button starts
        // hidden. Below it is reached through the ButtonEvent's transform, whose Find also sees
        // inactive children.
        Assert.Null(Find("ShopButton"));
        string more = Play("wait 3.9", "click MoreButton");
        Assert.Contains("show more games (2)", more);

        Transform buttons = Find<ButtonEvent>().transform;
        buttons.Find("ShopButton").gameObject.SetActive(true);
        Play("click ShopButton");
        Assert.NotNull(Find("Shop"));

        Transform play = Find("PlayButton").transform;
        float y = play.localPosition.y;
        Play("click PlayButton", "wait 0.3");
        // The Play button first rises, then spins and shrinks to scale 0 about 2.7 s after the
        // click. Meanwhile MoreButton moves out to x 700 and the mask fades in, and the scene
        // changes only after a further 0.8 s.
        Assert.True(play.localPosition.y > y);
        Play("wait 1.2");
        Assert.NotEqual(0f, play.eulerAngles.z);
        Assert.True(play.localScale.x < 0.6f);
        Play("wait 1.2");
        Assert.Equal(0f, play.localScale.x, 2);
        Assert.Equal(700f, Find("MoreButton").transform.localPosition.x, 1);
        Assert.True(Alpha("_maskInstance/mask") > 0f);
        Assert.Equal("HomeScene", Scene());
        Play("wait 0.8");
        Assert.Equal("ChooseScene", Scene());
    }

    [Fact]
    public void Job04_BackKey()
    {
        const string dialog = "TwoButtonWithTextDialog(Clone)";
        Load("HomeScene");
        Play("wait 1", "key escape", "wait 0.2", "key escape", "wait 0.2");
        Assert.Equal("Are you sure you want to exit this game?", Find(dialog + "/DialogCanvas/content/Text").GetComponent<Text>().text);
        // Two escapes 0.2 s apart still give a single dialog.
        Assert.Single(Object.FindObjectsOfType<DialogController>());

        Play("click CancelButton", "wait 0.6");
        Assert.Null(Find(dialog));
        // Cancel closes the dialog without quitting. Escape followed by OK requests quit.
        Assert.False(Engine.QuitRequested);
        Play("key escape", "wait 0.3", "click OkButton", "wait 1");
        Assert.True(Engine.QuitRequested);

        Load("ChooseScene");
        Play("wait 1", "key escape", "wait 0.2");
        // In ChooseScene the back key asks to start over, and OK returns to HomeScene.
        Assert.Equal("Are you sure you want to start over?", Find(dialog + "/DialogCanvas/content/Text").GetComponent<Text>().text);
        Play("click OkButton", "wait 1.2");
        Assert.Equal("HomeScene", Scene());
    }

    [Fact]
    public void Job05_MenuBook()
    {
        Load("ChooseScene");
        Play("wait 4");
        Assert.Null(Find("smallBook"));
        Assert.NotNull(Find("bookRoot"));
        BookTurnManager book = Find<BookTurnManager>();
        // Unturned pages have x scale -1, and a finished turn flips one to +1.
        Assert.All(book.papers, p => Assert.Equal(-1f, p.localScale.x, 2));
        Transform title = Find("title").transform;
        Assert.Equal(0f, ((RectTransform)title).anchoredPosition.x, 0);
        Assert.NotNull(Find("finger"));
        Assert.True(Moves(3f, title));

        // Each drag goes part of the way; the release finishes the turn. This one starts while
        // the title shakes, and the shake stops all the same.
        Transform paper1 = book.papers[0];
        // Waits for the title to leave x 0, so the drag below begins mid-shake.
        while (Mathf.Abs(((RectTransform)title).anchoredPosition.x) < 0.01f)
        {
            Engine.Frame();
        }
        Play("press BookRight", "move 1.7 -0.5");
        // A partial drag leaves the page between 0 and 0.9. The release completes the flip to 1
        // and removes the finger hint.
        Assert.InRange(paper1.localScale.x, 0f, 0.9f);
        Play("release", "wait 0.5");
        Assert.Equal(1f, paper1.localScale.x, 2);
        Assert.Null(Find("finger"));
        Play("wait 1");
        Assert.False(Moves(3f, title));

        Play("press BookLeft", "move -1.7 -0.5");
        // Dragging the left side turns the same page back to -1.
        Assert.InRange(paper1.localScale.x, -0.9f, 0f);
        Play("release", "wait 0.5");
        Assert.Equal(-1f, paper1.localScale.x, 2);
    }

    [Fact]
    public void Job06_ChooseAFood()
    {
        // The handler is cleared first, so the later Single check counts only the subscriptions
        // this test makes.
        PluginManager.Instance.OnAdsRewardHandler = null;
        int foodMixLoads = 0;
        // Counts FoodMix loads, so the test can check that two quick clicks on the book still load
        // it only once.
        System.Action<string> count = name => foodMixLoads += name == "FoodMix" ? 1 : 0;
        Engine.SceneLoaded += count;
        try
        {
            Load("ChooseScene");
            Play("wait 3.5");
            Turn(1);
            Play("click BookLeft", "click BookRight", "wait 2.5");
            Assert.Equal(1, GlobalDataManager.foodIndex);
            Assert.Equal("FoodMix", Scene());
            Assert.Equal(1, foodMixLoads);
        }
        finally
        {
            // Unsubscribed in finally, so the counter is detached even if an assertion fails.
            Engine.SceneLoaded -= count;
        }

        Load("ChooseScene");
        Play("wait 3.5");
        Turn(3);
        string picked = Play("click BookLeft", "wait 1");
        // After three turns, food 6 is on the left and locked. Picking it prints its index and
        // shows the cross-promotion instead of leaving the scene.
        Assert.Contains("foods index:6, True", picked);
        Assert.Contains("showing the cross-promotion", picked);
        Assert.Equal("ChooseScene", Scene());
        Assert.NotNull(Find("lock6"));
        Assert.False(RewardAdManager.Instance.IsItemUnLocked("foods", 6));

        Play("click BookLeft", "wait 1");
        // A second click must not add a second reward handler.
        Assert.Single(PluginManager.Instance.OnAdsRewardHandler.GetInvocationList());

        // Invoking the handler with a reward unlocks food 6 and saves foods_6 as 1. Within 0.1 s
        // the lock object is removed.
        PluginManager.Instance.OnAdsRewardHandler("reward", 1, false);
        Assert.True(RewardAdManager.Instance.IsItemUnLocked("foods", 6));
        Assert.Equal(1, PlayerPrefs.GetInt("foods_6", 0));
        Play("wait 0.1");
        Assert.Null(Find("lock6"));

        // Leaving the menu without a reward drops the pick's subscription.
        Play("click BookRight", "wait 1");
        // Picking from the right page subscribes again, and loading HomeScene without a reward
        // must clear that subscription.
        Assert.NotNull(PluginManager.Instance.OnAdsRewardHandler);
        Load("HomeScene");
        Assert.Null(PluginManager.Instance.OnAdsRewardHandler);
    }

    [Fact]
    public void Job18_SceneChangeAndOverlays()
    {
        Load("ChooseScene");
        Transform home = Find("HomeButton").transform;
        Play("wait 1", "hover HomeButton", "wait 0.25");
        // Hovering first squashes the button (narrower and taller), then stretches it the other
        // way, and it settles back to 1 by about 1 s.
        Assert.True(home.localScale.x < 0.97f && home.localScale.y > 1.03f);
        Play("wait 0.35");
        Assert.True(home.localScale.x > 1.03f && home.localScale.y < 0.97f);
        Play("wait 0.4");
        Assert.Equal(1f, home.localScale.x, 2);

        string clicked = Play("click HomeButton", "wait 0.25");
        Assert.Contains("home clicked", clicked);
        Assert.Equal("ChooseScene", Scene());
        Assert.True(Find("_maskInstance/mask").GetComponent<Image>().enabled);
        // 0.25 s after the click the mask is partly opaque and the scene has not changed yet. By
        // 0.6 s HomeScene is loaded under a fading mask, and by 1.1 s the mask object is gone.
        Assert.InRange(Alpha("_maskInstance/mask"), 0.2f, 0.7f);
        Play("wait 0.35");
        Assert.Equal("HomeScene", Scene());
        Assert.InRange(Alpha("_maskInstance/mask"), 0.1f, 0.7f);
        Play("wait 0.5");
        Assert.Null(Find("_maskInstance"));

        SceneController.ChangeToScene("ChooseScene");
        // A direct ChangeToScene loads within one frame.
        Engine.Frame();
        Assert.Equal("ChooseScene", Scene());

        BlockLayer.Show();
        Engine.Frame();
        Assert.NotNull(Find("BlockLayer(Clone)"));
        BlockLayer.Remove();
        Engine.Frame();
        Assert.Null(Find("BlockLayer(Clone)"));
        BlockLayer.Show();
        Engine.Frame();
        // Remove without a delay took the layer away within a frame. With 0.5 s it is still
        // present at 0.3 s and gone at 0.6 s.
        BlockLayer.Remove(0.5f);
        Play("wait 0.3");
        Assert.NotNull(Find("BlockLayer(Clone)"));
        Play("wait 0.3");
        Assert.Null(Find("BlockLayer(Clone)"));

        Play("key escape");
        // The exit dialog hides ad 0 while it is open, and Cancel shows it again.
        Assert.True(PluginManager.Instance.adsPlugin.IsHidden(0));
        Play("click CancelButton", "wait 0.6");
        Assert.False(PluginManager.Instance.adsPlugin.IsHidden(0));
    }
}

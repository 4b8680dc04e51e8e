/*
 * Checks single gameplay components built on bare objects with Kit, plus a few rules that need a
 * loaded scene: sprite frames chosen by percent, page-turn timing, which food a book paper picks,
 * dialog button actions, a burnt fry, and how the painter counts the eaten share. Time moves only
 * through Engine.Run, Engine.Frame or Play waits, and the timing asserts depend on those exact
 * amounts.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Frames by percent, page turns, the book's food index, dialogs, the burnt fry and the eaten share.</summary>
public class PlayRuleTests : GameTest
{
    [Fact]
    public void ChangeSpriteFrame_PercentPicksFrameAndOnlyGoesForward()
    {
        Sprite[] frames = new Sprite[10];
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i] = Sprite.Create(Kit.Blank().texture, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
        }
        SpriteRenderer batter = Kit.Obj("batter").Add<SpriteRenderer>(s => s.sprite = frames[0]);
        // The target starts hidden: 5% keeps it hidden, while 9% shows it with frame 0 and fires
        // firstChangeEvent once.
        batter.gameObject.SetActive(false);
        ChangeSpriteFrameByPercent change = Kit.Obj("mixer").Add<ChangeSpriteFrameByPercent>(c =>
        {
            c.targetSpriteRender = batter;
            c.frameSprites = frames;
        });
        int first = 0;
        change.firstChangeEvent.AddListener(() => first++);

        change.changePercent(5f);
        Assert.False(batter.gameObject.activeSelf);
        change.changePercent(9f);
        Assert.True(batter.gameObject.activeSelf);
        Assert.Equal(1, first);
        Assert.Same(frames[0], batter.sprite);

        // 49% of ten frames is 4.9, which gives index 4; a lower percent (30) never steps back,
        // and 100% gives the last index, 9.
        change.changePercent(49f);
        Assert.Same(frames[4], batter.sprite);
        change.changePercent(30f);
        Assert.Same(frames[4], batter.sprite);
        change.changePercent(100f);
        Assert.Same(frames[9], batter.sprite);
        // The first-change event never fires again, whatever percent follows.
        change.changePercent(15f);
        Assert.Equal(1, first);
    }

    [Fact]
    public void PageControl_TurnTimeScalesWithTheDistanceLeft_CappedAtTheDuration()
    {
        GameObject book = Kit.Obj("Book");
        book.SetActive(false);
        book.Add<BookTurnManager>(b => b.skewMaterial = new Material(Shader.Find("UI/Skew")));
        RectTransform paper = Kit.UI("paper", null, 0f, 0f, 600f, 800f);
        // The paper starts at x scale 0.6, which matches scaleNow.
        paper.localScale = new Vector3(0.6f, 1f, 1f);
        PageControl page = paper.Add<PageControl>(p =>
        {
            p.book = book.transform;
            p.front = Kit.Img("front", paper).rectTransform;
            p.end = Kit.Img("end", paper).rectTransform;
            p.scaleNow = 0.6f;
        });
        Engine.Frame();
        int turned = 0, ended = 0;

        // Only 0.4 of scale is left to cover, so this turn ends sooner than its 0.5 s: it is not
        // done at 0.15 s but is done by 0.25 s. ChangeScale(−1) during the turn reports scaleNow 1
        // and does not stop the turn.
        page.TurnToFront(() => turned++, 0.5f);
        Engine.Run(0.15f);
        Assert.Equal(0, turned);
        page.ChangeScale(-1f);
        Assert.Equal(1f, page.scaleNow);
        Engine.Run(0.1f);
        Assert.Equal(1, turned);
        Assert.Equal(1f, paper.localScale.x, 2);
        Assert.True(page.end.gameObject.activeSelf);
        Assert.False(page.front.gameObject.activeSelf);

        // From 1 to −1 the full distance is left, so the turn takes the whole 0.5 s: it is not
        // done at 0.45 s and is done by 0.55 s, with front and end swapped back.
        page.TurnToEnd(() => ended++, 0.5f);
        Engine.Run(0.45f);
        Assert.Equal(0, ended);
        Engine.Run(0.1f);
        Assert.Equal(1, ended);
        Assert.Equal(-1f, paper.localScale.x, 2);
        Assert.True(page.front.gameObject.activeSelf);
        Assert.False(page.end.gameObject.activeSelf);
    }

    /// <summary>The menu with its book opened and flipped back to the first paper.</summary>
    static BookTurnManager OpenBook()
    {
        Load("ChooseScene");
        Engine.Run(5f);
        return Find<BookTurnManager>();
    }

    [Fact]
    public void BookTurn_PaperNPicksFood2NMinus1OnItsBackAnd2NMinus2OnItsFront()
    {
        // Food 6 (index 5) is reward-locked; once unlocked its pick goes through.
        BookTurnManager book = OpenBook();
        RewardAdManager.Instance.UnLockItem("foods", 6);
        // papers[2] is paper 3, so its left click gives index 2·3 − 1 = 5; papers[1] is paper 2,
        // whose right click gives 2·2 − 2 = 2.
        book.CurrentPaper = book.papers[2];
        book.ClickOnLeft();
        Assert.Equal(5, GlobalDataManager.foodIndex);

        // The scene is reopened so the second pick starts from a freshly opened book.
        book = OpenBook();
        book.CurrentPaper = book.papers[1];
        book.ClickOnRight();
        Assert.Equal(2, GlobalDataManager.foodIndex);
    }

    [Fact]
    public void Dialog_OkAndCancelRunTheirOwnActionAfterClosing()
    {
        Kit.Camera();
        int ok = 0, cancel = 0;
        string name = null;
        System.Action open = () =>
        {
            // Each open instantiates a new dialog and records its clone name, so that Find can
            // check the dialog is gone.
            GameObject root = (GameObject)Object.Instantiate(Resources.Load("Prefabs/TwoButtonWithTextDialog"));
            DialogController dialog = root.GetComponent<DialogController>();
            dialog.okClickAction = () => ok++;
            dialog.cancelClickAction = () => cancel++;
            name = root.name;
        };

        open();
        // The click alone runs no action; the action runs within 0.6 s, once the dialog has closed
        // and been destroyed, and the other button's count stays the same.
        Play("click CancelButton");
        Assert.Equal(0, cancel);
        Assert.NotNull(Find(name));
        Play("wait 0.6");
        Assert.Equal(1, cancel);
        Assert.Equal(0, ok);
        Assert.Null(Find(name));

        open();
        Play("click OkButton");
        Assert.Equal(0, ok);
        Play("wait 0.6");
        Assert.Equal(1, ok);
        Assert.Equal(1, cancel);
        Assert.Null(Find(name));
    }

    [Fact]
    public void Fry_TooLate_FoodBurnsSmokeRisesAndANewBatchComes()
    {
        Load("FryFood");
        Transform frying = Find("foodFrying").transform, frame = Find("frame").transform, plate = Find("beforeFryPlate").transform;
        // The fryer is switched on and the plate tips the three pieces into the oil.
        Play("click switch", "wait 3.2", "press beforeFryPlate", "move -1.5 1", "release", "wait 1.7");
        Assert.Equal(3, frying.childCount);

        // Fried after 5 s; the basket is lifted a little but not out, and 4 s pass.
        Play("wait 5", "press frame", "move 0 0", "release", "wait 4.7");
        // The small lift leaves the basket at y −0.4, still in the oil, so after 4.7 s every piece
        // shows its failed sprite fully and its fryok sprite not at all.
        Assert.Equal(-0.4f, frame.position.y, 2);
        foreach (Transform piece in frying)
        {
            Assert.Equal(1f, piece.Find("failed").GetComponent<SpriteRenderer>().color.a, 2);
            Assert.Equal(0f, piece.Find("fryok").GetComponent<SpriteRenderer>().color.a, 2);
        }
        Transform smoke = Find("fryFailedSmoke(Clone)").transform;
        float smokeY = smoke.position.y;

        // The smoke rises while the burnt pieces are still there, then both are gone.
        Play("wait 2.1");
        // The smoke rises more than 0.5 within 2.1 s while all three burnt pieces are still there.
        Assert.True(smoke.position.y > smokeY + 0.5f);
        Assert.Equal(3, frying.childCount);

        // Within another second the burnt pieces and the smoke are removed together.
        Play("wait 1");
        Assert.Equal(0, frying.childCount);
        Assert.Null(Find("fryFailedSmoke(Clone)"));

        // A new batch flies in on the plate's path.
        Play("wait 1.4");
        // 1.4 s later the plate has reached (−5.5, −3), carrying a new piece named after the
        // current food.
        Assert.Equal(-5.5f, plate.position.x, 1);
        Assert.Equal(-3f, plate.position.y, 1);
        Assert.Equal(GlobalDataManager.getFoodName() + "AfterDip(Clone)", plate.GetChild(0).name);
    }

    [Fact]
    public void Painter_PercentIsTheShareOfOpaquePixelsEatenOnce()
    {
        Texture2D tex = new Texture2D(200, 100);
        Color[] pixels = new Color[200 * 100];
        for (int i = 0; i < pixels.Length; i++)
        {
            // The left half of each row is opaque and the right half is clear, so 10 000 of the 20
            // 000 pixels can be eaten.
            pixels[i] = i % 200 < 100 ? Color.white : Color.clear;
        }
        tex.SetPixels(pixels);
        tex.Apply();
        Sprite sprite = Sprite.Create(tex, new Rect(0f, 0f, 200f, 100f), new Vector2(0.5f, 0.5f));
        Painter painter = Kit.Obj("food", null, 1f, 2f).Add<SpriteRenderer>(s => s.sprite = sprite).Add<Painter>();
        Texture2D bite = Kit.Blank(0.2f, 0.2f).texture;

        // The hit point maps to uv (0.25, 0.5), in the middle of the opaque half.
        Vector2 uv = painter.SpriteHitPoint2UV(new Vector3(0.5f, 2f, 0f));
        Assert.Equal(0.25f, uv.x, 3);
        Assert.Equal(0.5f, uv.y, 3);
        Assert.Equal(0f, painter.getCompletePercent());

        // The percent is eaten opaque pixels over all opaque pixels; this bite is worth 4%, and
        // repeating it adds nothing because each pixel counts only once.
        painter.DrawTexture(bite, uv.x, uv.y);
        Assert.Equal(4f, painter.getCompletePercent(), 3);
        painter.DrawTexture(bite, uv.x, uv.y);
        Assert.Equal(4f, painter.getCompletePercent(), 3);
        // At u 0.5 the bite straddles the edge, so only its opaque half counts and adds 2%.
        painter.DrawTexture(bite, 0.5f, 0.5f);
        Assert.Equal(6f, painter.getCompletePercent(), 3);
        // At u 0.8 the bite lands on clear pixels and adds nothing; at the corner (0, 0) a quarter
        // of it is inside and opaque, which adds 1% for a total of 7%.
        painter.DrawTexture(bite, 0.8f, 0.5f);
        painter.DrawTexture(bite, 0f, 0f);
        Assert.Equal(7f, painter.getCompletePercent(), 3);
    }
}

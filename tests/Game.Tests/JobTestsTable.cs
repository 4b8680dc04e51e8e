/*
 * Drives whole scenes through scripted input to check each player job end to end: frying,
 * decorating, the eat screen, eating, drinking, sharing, the purchase and reward locks as the
 * screens show them, and then diagnostics and helper functions. Each scene test loads a scene with
 * Load, feeds Play a script of waits, clicks, taps and press-move-release drags, and then checks
 * objects that Find looks up by hierarchy path. Play returns text, and some tests search it for
 * expected lines. The eat-screen tests first reach the eat layer through OpenEatLayer, so they
 * depend on the decoration screen's Next button and its timing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The jobs from frying to sharing, the locks as the screens show them, diagnostics and helpers.</summary>
public class JobTestsTable : GameTest
{
    /// <summary>
    /// Path prefix of the eat layer's canvas; the layer is an instantiated prefab, hence the
    /// (Clone) suffix that Unity adds.
    /// </summary>
    const string Eat = "EatLayer(Clone)/Canvas/";
    const string Glass = "EatLayer(Clone)/EatGameLayer/glass";
    /// <summary>
    /// Prefix of the detail list that opens after a category is clicked; its items are named
    /// category/number, such as plate/2 or sauce/7.
    /// </summary>
    const string Detail = "Canvas/categoryDetail/Scroll View/";

    /// <summary>Starts the decoration screen and goes on to the eat layer.</summary>
    static void OpenEatLayer()
    {
        Load("Decoration");
        // Next is clicked after 1.5 s, the same delay Job10 waits before touching the category
        // list; the 3.5 s after the click lets the eat layer settle before tests read its
        // positions.
        Play("wait 1.5", "click Next", "wait 3.5");
    }

    [Fact]
    public void Job09_FryInTime()
    {
        Load("FryFood");
        Play("wait 1", "click switch");
        // The lamp must already be on right after the switch click, with no wait between them.
        Assert.True(Find("lamp").activeSelf);
        // Tips the plate into the oil, waits 7.2 s for the food to fry, lifts the basket with
        // frame, and then drags the fried food to the plate.
        Play("wait 4", "press beforeFryPlate", "move -1.5 1", "release", "wait 7.2",
            "press frame", "move 0 1.6", "release", "wait 1.5", "press foodFrying", "move 2.7 1.8", "release");

        // The fried piece ends up as a child of the plate, and the missing smoke shows it came out
        // before burning.
        Assert.NotNull(Find("fryedFoodPlate").transform.Find("baconAfterDip(Clone)"));
        Assert.Null(Find("fryFailedSmoke(Clone)"));
        // Four seconds after a good fry the game moves on to decoration by itself.
        Play("wait 4");
        Assert.Equal("Decoration", Scene());
    }

    [Fact]
    public void Job10_Decorate()
    {
        Load("Decoration");
        Play("wait 1.5");
        // After 1.5 s the category list has slid to its resting x, which is checked within a 0.02
        // band.
        Assert.InRange(Find("Canvas/category").transform.position.x, -7.9f, -7.88f);
        DecorationController deco = Find<DecorationController>();
        Image plate = Find("Canvas/plate").GetComponent<Image>();

        // Picking plate 2 swaps the plate image's sprite away from the default that the controller
        // keeps for Reset.
        Play("click Canvas/category/Scroll View/content/plate", "wait 1", "click " + Detail + "plate/2", "wait 1.5");
        Assert.NotSame(deco.plateDefaultSprite, plate.sprite);
        Play("click Canvas/category/Scroll View/content/sauce", "wait 1");
        // Opening the sauce category removes the plate detail list.
        Assert.Null(Find(Detail + "plate"));
        Play("click " + Detail + "sauce/1", "wait 1.5");
        Assert.NotNull(Find("Canvas/sauce"));

        // Reset acts only after the dialog's OK; the plate then shows the default sprite again and
        // the sauce is gone.
        Play("click Reset", "wait 1", "click ResetDialog(Clone)/DialogCanvas/content/OkButton", "wait 1");
        Assert.Same(deco.plateDefaultSprite, plate.sprite);
        Assert.Null(Find("Canvas/sauce"));
        // Next spawns the eat layer and hides the decoration canvas instead of leaving the scene,
        // which is what lets Job11's back button return to it.
        Play("click Next", "wait 1");
        Assert.NotNull(Find("EatLayer(Clone)"));
        Assert.False(deco.canvas.gameObject.activeSelf);
    }

    [Fact]
    public void Job11_EatScreen()
    {
        OpenEatLayer();
        RectTransform title = (RectTransform)Find(Eat + "title").transform;
        // The title starts at y 420, and two taps on an empty spot move it to 720; both are
        // checked to one decimal place.
        Assert.Equal(420f, title.anchoredPosition.y, 1);
        Play("tap 300 300", "wait 1", "tap 300 300", "wait 1");
        Assert.Equal(720f, title.anchoredPosition.y, 1);

        // Back destroys the eat layer and shows the decoration screen again.
        Play("click " + Eat + "back", "wait 0.5");
        Assert.Null(Find("EatLayer(Clone)"));
        Assert.NotNull(Find("Canvas/plate"));
        // After the eat layer's next, the white mask is past half opacity at 0.3 s, and the menu
        // scene is loaded within a further second.
        Play("click Next", "wait 3.5", "click " + Eat + "next", "wait 0.3");
        Assert.True(Find(Eat + "whiteMask").GetComponent<Image>().color.a > 0.5f);
        Play("wait 1");
        Assert.Equal("ChooseScene", Scene());

        OpenEatLayer();
        // Home asks for confirmation first, and only OK loads the home scene.
        Play("click " + Eat + "home", "wait 0.5");
        Assert.Contains("start over", Find("StartOverDialog(Clone)/DialogCanvas/content/Text").GetComponent<Text>().text);
        Play("click StartOverDialog(Clone)/DialogCanvas/content/OkButton", "wait 2");
        Assert.Equal("HomeScene", Scene());
    }

    [Fact]
    public void Job12_Eat()
    {
        OpenEatLayer();
        Painter painter = Find("EatLayer(Clone)/EatGameLayer/food").GetComponent<Painter>();
        // Taps are in screen pixels: 960 508 and 1000 540 land on the food and each raises the
        // eaten percent, while 300 500 misses it and leaves the percent unchanged.
        Play("tap 960 508");
        float first = painter.getCompletePercent();
        Assert.True(first > 0f);
        Play("tap 1000 540");
        float second = painter.getCompletePercent();
        Assert.True(second > first);
        Play("tap 300 500");
        Assert.Equal(second, painter.getCompletePercent());
    }

    [Fact]
    public void Job13_Drink()
    {
        OpenEatLayer();
        Transform drink = Find(Glass + "/drink").transform;
        // Holding the glass for 1 s drinks part of it, so the scale is between 0.2 and 0.9;
        // releasing pauses the drinking, so the scale is the same a second later.
        Play("press " + Glass, "wait 1", "release");
        Vector3 paused = drink.localScale;
        Assert.InRange(paused.y, 0.2f, 0.9f);
        Play("wait 1");
        Assert.Equal(paused, drink.localScale);

        // Holding for 2.5 s more empties the glass; the extra press and release after that must
        // not log DrinkDone a second time.
        string log = Play("press " + Glass, "wait 2.5", "release", "press " + Glass, "release");
        Assert.Single(log.Split('\n'), line => line.Trim() == "DrinkDone");
        Assert.False(drink.gameObject.activeSelf);
        // Eat again brings the drink back, refilled to full height.
        Play("click " + Eat + "eatAgain", "wait 0.5");
        Assert.True(drink.gameObject.activeSelf);
        Assert.Equal(1f, drink.localScale.y);
    }

    [Fact]
    public void Job14_Share()
    {
        OpenEatLayer();
        string popUp = Eat + "SharePopUp(Clone)/Content";
        // A Close clicked 0.3 s after opening leaves the pop-up open at full scale, with the back
        // button still there.
        Play("click " + Eat + "share", "wait 0.3", "click " + popUp + "/Close", "wait 1");
        Assert.Equal(1f, Find(popUp).transform.localScale.x, 2);
        Assert.NotNull(Find(Eat + "back"));
        RawImage pic = Find(popUp + "/pic").GetComponent<RawImage>();
        Assert.NotNull(pic.texture);
        // The pop-up shows a picture texture that is 960 wide.
        Assert.Equal(960f, pic.rectTransform.sizeDelta.x, 1);

        // Save reports success in a one-button dialog, and that dialog must be closed before the
        // next click.
        Play("click " + popUp + "/Save", "wait 1");
        Assert.Equal("Image was saved to your Camera Roll!", Find("SingleButtonWithTextDialog(Clone)/DialogCanvas/content/Text").GetComponent<Text>().text);
        Play("click SingleButtonWithTextDialog(Clone)/DialogCanvas/content/OkButton", "wait 1");
        // Email without a network logs a message instead of sending.
        Assert.Contains("Network is NOT available.", Play("click " + popUp + "/Email", "wait 0.5"));
        // A Close once the pop-up has settled removes it.
        Play("click " + popUp + "/Close", "wait 1");
        Assert.Null(Find(Eat + "SharePopUp(Clone)"));
    }

    [Fact]
    public void Job15_PurchaseLocks_LockedItemOpensShopUntilBought()
    {
        Load("Decoration");
        // Sauce 7 is purchase-locked: clicking it opens the shop and adds no sauce, and only
        // locked items carry a lock icon.
        Play("wait 1.5", "click Canvas/category/Scroll View/content/sauce", "wait 1", "click " + Detail + "sauce/7", "wait 0.5");
        Assert.NotNull(Find("Shop"));
        Assert.Null(Find("Canvas/sauce"));
        Assert.NotNull(Find(Detail + "sauce/7/iconLock(Clone)"));
        Assert.Null(Find(Detail + "sauce/2/iconLock(Clone)"));
        Assert.False(IAPManager.instance.isIAPUnlock(IAPManager.iapIDUnlockDecorations));

        // Marking the decorations purchase as bought and then closing the shop refreshes the list,
        // which removes the lock icon.
        PlayerPrefs.SetInt(IAPManager.iapIDUnlockDecorations, 1);
        Play("click Shop/ShopCanvas/shopPanel/ShopCloseButton", "wait 0.2");
        Assert.Null(Find(Detail + "sauce/7/iconLock(Clone)"));
        Play("click " + Detail + "sauce/7", "wait 1.5");
        Assert.Null(Find("Shop"));
        Assert.NotNull(Find("Canvas/sauce"));
        // The chosen sauce is stored as the string "7" under its category name.
        Assert.Equal("7", GlobalDataManager.GetData("sauce", ""));
    }

    [Fact]
    public void Job16_RewardUnlocks_MenuFoodStaysLockedUntilUnlockedAndSaved()
    {
        Load("ChooseScene");
        Play("wait 3.5");
        // Food 6 starts reward-locked, which the menu shows with its first lock object.
        Assert.True(Find<ChooseSceneController>().foodsLock[0].activeSelf);
        Assert.False(RewardAdManager.Instance.IsItemUnLocked("foods", 6));

        // The unlock is written to PlayerPrefs as foods_6; after a reload the first lock is gone
        // and the second stays.
        RewardAdManager.Instance.UnLockItem("foods", 6);
        Assert.Equal(1, PlayerPrefs.GetInt("foods_6"));
        Load("ChooseScene");
        Play("wait 3.5");
        GameObject[] locks = Find<ChooseSceneController>().foodsLock;
        Assert.False(locks[0].activeSelf);
        Assert.True(locks[1].activeSelf);
    }

    [Fact]
    public void Job21_Diagnostics()
    {
        // Runs the frame counter and the mesh test on a bare camera; after 2 s the last GUI label
        // reads 16.7 ms, since 1000 / 60 ≈ 16.7.
        Kit.Camera();
        Kit.Obj("fps").Add<FPSDisplay>();
        MeshTest meshTest = Kit.Obj("mesh").Add<MeshTest>();
        Engine.Run(2f);
        Mesh mesh = meshTest.GetComponent<MeshFilter>().mesh;
        Assert.Equal("16.7 ms (60 fps)", GUI.labels[GUI.labels.Count - 1].text);

        // Holding the mouse for two frames adds no vertices; three more held frames and a release
        // then leave five vertices, the first at z −9.2, fanned into three triangles around vertex
        // 0.
        Input.mousePosition = new Vector3(960f, 540f, 0f);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        Engine.Frame();
        Assert.Empty(mesh.vertices);
        for (int i = 0; i < 3; i++)
        {
            Engine.Frame();
        }
        Input.SetMouseButton(0, false);
        Engine.Frame();
        Assert.Equal(5, mesh.vertices.Length);
        Assert.Equal(-9.2f, mesh.vertices[0].z, 3);
        Assert.Equal(new[] { 0, 2, 1, 0, 3, 2, 0, 4, 3 }, mesh.triangles);
    }

    [Fact]
    public void Job22_Helpers()
    {
        SpriteRenderer root = Kit.Spr("root", null, 2f, 1f, 3f, 2f);
        SpriteRenderer leaf = Kit.Spr("leaf", Kit.Obj("plain", root.transform).transform);
        // Without the false flag the sort name reaches the whole tree; with it only the root
        // changes, so the leaf under the plain child keeps EleTop.
        CommonFunction.ChangeSpriteRenderSortName(root.transform, "EleTop");
        CommonFunction.ChangeSpriteRenderSortName(root.transform, "EleMid", false);
        Assert.Equal("EleMid", root.sortingLayerName);
        Assert.Equal("EleTop", leaf.sortingLayerName);
        BoxCollider2D box = root.GetComponent<BoxCollider2D>();
        // With the collider offset moved to x 1, the world rect comes out as (0.5, 0, 3, 2).
        box.offset = new Vector2(1f, 0f);
        Rect rect = CommonFunction.GetWorldRectFromCollider(root.transform, box);
        Assert.Equal(new Rect(0.5f, 0f, 3f, 2f), rect);

        RenderTexture target = new RenderTexture(256, 256, 0);
        // A 64 px texture drawn at (100, 100) is centred there: 100 − 64/2 = 68 on both axes.
        CommonFunction.RenderToRenderTexture(target, new Texture2D(64, 64), new Vector3(100f, 100f, 0f), null);
        Graphics.TextureDraw draw = Graphics.draws[Graphics.draws.Count - 1];
        Assert.Equal(new Rect(68f, 68f, 64f, 64f), draw.screenRect);
        Assert.Same(target, draw.target);

        Canvas canvas = Kit.Canvas();
        // With the reference canvas at scale 0.02, one frame later the scaler has set the layer's
        // scale to 2 on every axis.
        canvas.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
        GameObject layer = Kit.Obj("layer");
        layer.Add<Native2DLayerScaler>(c => c.referenceCanvas = canvas.GetComponent<CanvasScaler>());
        Engine.Frame();
        Assert.Equal(new Vector3(2f, 2f, 2f), layer.transform.localScale);

        // Food index 3 names cod-fillet, and all three prefab paths are built from that name; an
        // unknown data key returns the given default.
        GlobalDataManager.foodIndex = 3;
        Assert.Equal("cod-fillet", GlobalDataManager.getFoodName());
        Assert.Equal("Prefabs/FoodBeforeDip/cod-filletBeforeDipInPlate", GlobalDataManager.getFoodInPlatePrefabName());
        Assert.Equal("Prefabs/FoodBeforeCoate/cod-fillet", GlobalDataManager.getFoodBeforeCoatePrefabPath());
        Assert.Equal("none", GlobalDataManager.GetData("never-set", "none"));

        // The missing clip starts no source, so only the music and the ahaa effect play; after 1.5
        // s the source found is the looping music, and stopping it by path leaves no audio source
        // after one frame.
        AudioManager.Instance.PlayMusic("Sound/fry donut");
        AudioManager.Instance.PlaySoundEffect("Sound/ahaa");
        AudioManager.Instance.PlaySoundEffect("Sound/no such clip");
        Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Count(s => s.isPlaying));
        Engine.Run(1.5f);
        Assert.True(Find<AudioSource>().loop && Find<AudioSource>().isPlaying);
        AudioManager.Instance.StopMusicByPath("Sound/fry donut");
        Engine.Frame();
        Assert.Empty(Object.FindObjectsOfType<AudioSource>());

        Load("ChooseScene");
        // Clicking the shop button logs its click message.
        Assert.Contains("On cliced:ShopButton", Play("click ShopButton"));
    }
}

// The host's part: the loading, home and menu-book scenes, the common pop-ups and effects, and the game's blank sounds.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class HomeLayouts
{
    public static void Register()
    {
        // Loads the listed sound clips by resource path.
        Kit.Clips("Sound/ahaa", "Sound/button_general", "Sound/category_selection_1", "Sound/cheer_star", "Sound/crack egg",
            "Sound/draw_success", "Sound/drink", "Sound/fry donut", "Sound/fry failed", "Sound/fry_ok",
            "Sound/ingredients_fly_in", "Sound/ingredients_out", "Sound/loading", "Sound/menu_magnify",
            "Sound/play button_jump", "Sound/play button_spin magnify", "Sound/pop_up_close", "Sound/pop_up_open", "Sound/reset");
        Kit.Sprites("UI/finger1");

        Engine.RegisterScene("Loading", Loading);
        Engine.RegisterScene("HomeScene", Home);
        Engine.RegisterScene("ChooseScene", Choose);

        Engine.RegisterPrefab("Prefabs/FadeMask", FadeMask);
        Engine.RegisterPrefab("BlockLayer", BlockLayerPrefab);
        // The two generic dialogs get empty messages; the reset and start-over dialogs carry fixed
        // texts.
        Engine.RegisterPrefab("Prefabs/TwoButtonWithTextDialog", () => Dialog("TwoButtonWithTextDialog", true, ""));
        Engine.RegisterPrefab("Prefabs/SingleButtonWithTextDialog", () => Dialog("SingleButtonWithTextDialog", false, ""));
        Engine.RegisterPrefab("Prefabs/ResetDialog", () => Dialog("ResetDialog", true, "Are you sure you want to reset?"));
        Engine.RegisterPrefab("Prefabs/StartOverDialog", () => Dialog("StartOverDialog", true, "Are you sure you want to start over?"));
        Engine.RegisterPrefab("Prefabs/Shop", Shop);
        Engine.RegisterPrefab("Prefabs/StepDoneAnimation", StepDone);
        Engine.RegisterPrefab("Prefabs/doneParticle", () => Particle("doneParticle"));
        Engine.RegisterPrefab("Prefabs/dipDoneParticle", () => Particle("dipDoneParticle"));
    }

    /// <summary>The back-key handler every scene holds.</summary>
    static void BackKey(bool homePage)
    {
        // isHomePage is true in Loading and Home and false in Choose.
        Kit.Obj("AndroidBackKey").Add<AndroidBackKeyComponent>(c => c.isHomePage = homePage);
    }

    /// <summary>The first scene: the loading screen fades in, loads the home scene and fades out over it.</summary>
    static void Loading()
    {
        Kit.Camera();
        BackKey(true);
        // Sets the target frame rate to 60.
        Kit.Obj("FrameController").Add<FrameController>(c => c.targetFrameRate = 60);
        Canvas canvas = Kit.Canvas("LoadingCanvas");
        // The canvas group starts invisible. SceneLoading is given it and "HomeScene", the name
        // registered for Home above.
        CanvasGroup group = canvas.Add<CanvasGroup>(c => c.alpha = 0f);
        Kit.Img("loadingBackground", canvas.transform, 0f, 0f, 1920f, 1080f);
        Kit.Txt("loadingText", canvas.transform, "Loading...", 0f, -300f);
        canvas.Add<SceneLoading>(c => { c.group = group; c.nextScene = "HomeScene"; });
    }

    /// <summary>The home screen: three foods fly in, the logo comes in, Play and the side buttons jump in.</summary>
    static void Home()
    {
        Kit.Camera();
        BackKey(true);
        Kit.Spr("homeBackground", null, 0f, 0f, 17.8f, 10f);
        HomeSceneAnimation anim = Kit.Obj("Foods").Add<HomeSceneAnimation>();
        // The first vector is each food's start position; the rest become its flight points. Food
        // 2 starts below the screen at y -7.
        anim.food0 = HomeFood(anim.transform, 0, new Vector3(-11f, 3f), new Vector3(-7.5f, 2f), new Vector3(-5.5f, -1.5f));
        anim.food1 = HomeFood(anim.transform, 1, new Vector3(11f, 3f), new Vector3(7.5f, 2f), new Vector3(5.5f, -1.5f));
        anim.food2 = HomeFood(anim.transform, 2, new Vector3(0f, -7f), new Vector3(-2f, -5f), new Vector3(-3f, -3.6f));
        Kit.Spr("logo", null, 0f, 2.8f, 7f, 2.5f).Add<Animator>();

        Canvas canvas = Kit.Canvas();
        Transform buttons = Kit.UI("Buttons", canvas.transform, 0f, 0f, 1920f, 1080f);
        ButtonEvent events = buttons.Add<ButtonEvent>();
        Button play = null, shop = null;
        // Play starts below at y -900 and jumps to (0, -150) after 2.5 s. The lambda reads play at
        // click time, after assignment.
        play = Kit.Btn("PlayButton", buttons, 0f, -900f, () => events.OnClicked(play.gameObject), 300f, 300f);
        play.Add<JumpMoveInToScene>(c => { c.delayTime = 2.5f; c.targetPoint = new Vector2(0f, -150f); });
        shop = Kit.Btn("ShopButton", buttons, -750f, -400f, () => events.OnClicked(shop.gameObject), 180f, 180f);
        shop.Add<ButtonEnterAnimation>();
        // More starts off to the right at x 1200 and jumps to (750, -400) after 2.8 s with power
        // 200.
        Button more = Kit.Btn("MoreButton", buttons, 1200f, -400f, events.OnMoreClicked, 180f, 180f);
        more.Add<ButtonEnterAnimation>();
        more.Add<JumpMoveInToScene>(c => { c.delayTime = 2.8f; c.targetPoint = new Vector2(750f, -400f); c.jumpPower = 200f; });
        // The click action is null.
        Button moreGames = Kit.Btn("MoreGamesButton", canvas.transform, 820f, 420f, null, 160f, 160f);
        moreGames.Add<ButtonEnterAnimation>();

        Kit.Obj("HomeController").Add<HomeController>(c =>
        {
            // 44100 samples, 1 channel, 44100 Hz and not streamed give a one-second clip. No
            // sample data is set, so it plays silence.
            c.bgMusic = AudioClip.Create("home_bg", 44100, 1, 44100, false);
            c.moreGameButton = moreGames;
        });
    }

    /// <summary>A home-screen food: hidden and scaled to nothing until it flies in along its path.</summary>
    static HomeSceneAnimation.ActionParams HomeFood(Transform parent, int i, Vector3 start, params Vector3[] pts)
    {
        SpriteRenderer food = Kit.Spr("food" + i, parent, start.x, start.y, 2.5f, 2.5f);
        // Zero scale plus inactive keeps the food invisible until it flies in.
        food.transform.localScale = Vector3.zero;
        food.gameObject.SetActive(false);
        return new HomeSceneAnimation.ActionParams { t = food.transform, pts = pts };
    }

    /// <summary>The menu: the small book moves in and gives way to the big book of five papers (foods 1..10).</summary>
    static void Choose()
    {
        Kit.Camera();
        BackKey(false);
        GameObject layer = Kit.Obj("ChooseLayer");
        ChooseSceneController controller = layer.Add<ChooseSceneController>();
        ChooseLayerButtonEvent layerEvents = layer.Add<ChooseLayerButtonEvent>();
        Transform canvas = Kit.Canvas("Canvas", layer.transform).transform;
        Kit.Img("chooseBackground", canvas, 0f, 0f, 1920f, 1080f);

        RectTransform smallBook = Kit.Img("smallBook", canvas, 0f, -900f, 400f, 500f).rectTransform;
        smallBook.Add<MoveActionPlugin>(c =>
        {
            c.targetPosition = new Vector2(0f, -50f);
            c.m_MoveActionTrigger.m_ActionDoneEvent.AddListener(controller.BookAnimationDone);
        });

        RectTransform bookRoot = Kit.UI("bookRoot", canvas, 0f, -50f, 1200f, 800f);
        Kit.Img("bookCover", bookRoot, 0f, 0f, 1240f, 840f);
        RectTransform book = Kit.UI("Book", bookRoot, 0f, 0f, 1200f, 800f);
        BookTurnManager turner = book.Add<BookTurnManager>(c => c.skewMaterial = new Material(Shader.Find("UI/Skew")));
        List<GameObject> locks = new List<GameObject>();
        Transform[] papers = new Transform[5];
        // Paper n shows food 2n-1 on its front and 2n on its end: paper 1 holds foods 1 and 2,
        // paper 5 holds foods 9 and 10.
        for (int n = 1; n <= 5; n++)
        {
            // A paper hinges at the spine: scale x 1 lies on the left showing its end side, -1 on the right showing its front.
            RectTransform paper = Kit.UI("paper" + n, book, 0f, 0f, 600f, 800f);
            PageControl page = paper.Add<PageControl>(c => { c.book = book; c.scaleNow = 1f; });
            page.front = PageSide("front", paper, 2 * n - 1, locks);
            // Only the front is mirrored; the end keeps scale 1.
            page.front.localScale = new Vector3(-1f, 1f, 1f);
            page.end = PageSide("end", paper, 2 * n, locks);
            papers[n - 1] = paper;
        }
        turner.papers = papers;
        // Two transparent halves act as hit areas for turning left or right. Each closure captures
        // its own left value.
        foreach (bool left in new[] { true, false })
        {
            Image side = Kit.Img(left ? "BookLeft" : "BookRight", bookRoot, left ? -300f : 300f, 0f, 600f, 800f);
            side.color = new Color(1f, 1f, 1f, 0f);
            side.Add<BookButtonEvent>(c => { c.Left = left; c.book = book; });
        }
        // The big book starts hidden.
        bookRoot.gameObject.SetActive(false);

        Button shop = null;
        shop = Kit.Btn("ShopButton", canvas, 820f, 420f, () => layerEvents.OnClicked(shop.gameObject), 160f, 160f);
        shop.Add<ButtonEnterAnimation>();
        RectTransform home = Kit.UI("HomeButton", canvas, -820f, 420f, 160f, 160f);
        RawImage homeImage = home.Add<RawImage>();
        home.Add<ButtonHomeEvent>(c => c.rawImage = homeImage);
        RectTransform title = Kit.Img("title", canvas, -1500f, 440f, 800f, 160f).rectTransform;
        Image finger = Kit.Img("finger", canvas, 450f, -200f, 120f, 120f);
        finger.gameObject.SetActive(false);

        controller.smallBook = smallBook;
        controller.title = title;
        controller.bookRoot = bookRoot;
        controller.finger = finger.transform;
        // Locks are added in page order, so the array holds the locks for foods 6 through 10 in
        // that order: five entries.
        controller.foodsLock = locks.ToArray();
    }

    /// <summary>One side of a paper showing food number `food` (1..10); foods 6..10 carry a reward lock.</summary>
    static RectTransform PageSide(string name, Transform paper, int food, List<GameObject> locks)
    {
        RectTransform side = Kit.Img(name, paper, -300f, 0f, 600f, 800f).rectTransform;
        Kit.Img("food" + food, side, 0f, 0f, 400f, 400f);
        // Foods 1 to 5 get no lock.
        if (food >= 6)
        {
            locks.Add(Kit.Img("lock" + food, side, 0f, 250f, 120f, 120f).gameObject);
        }
        return side;
    }

    /// <summary>The scene-change mask: a full-screen white image, off until a fade turns it on.</summary>
    static GameObject FadeMask()
    {
        Canvas canvas = Kit.Canvas("FadeMask");
        Image mask = Kit.Img("mask", canvas.transform, 0f, 0f, 1920f, 1080f);
        mask.color = new Color(1f, 1f, 1f, 0f);
        // The mask is both transparent and disabled.
        mask.enabled = false;
        return canvas.gameObject;
    }

    /// <summary>The full-screen touch blocker.</summary>
    static GameObject BlockLayerPrefab()
    {
        Canvas canvas = Kit.Canvas("BlockLayer");
        // A transparent black image covering the whole screen.
        Kit.Img("block", canvas.transform, 0f, 0f, 1920f, 1080f).color = new Color(0f, 0f, 0f, 0f);
        canvas.Add<BlockLayer>();
        return canvas.gameObject;
    }

    /// <summary>A pop-up with a message and OK (and Cancel) buttons; the banner hides while it shows.</summary>
    static GameObject Dialog(string name, bool cancel, string message)
    {
        GameObject root = Kit.Obj(name);
        // The controller is given its own root object.
        DialogController dialog = root.Add<DialogController>(c => c.root = root);
        root.Add<BannerPause>();
        Canvas canvas = Kit.Canvas("DialogCanvas", root.transform);
        Kit.Img("dialogShade", canvas.transform, 0f, 0f, 1920f, 1080f).color = new Color(0f, 0f, 0f, 0.5f);
        RectTransform content = Kit.Img("content", canvas.transform, 0f, 0f, 900f, 600f).rectTransform;
        dialog.contentNode = content;
        Kit.Txt("Text", content, message, 0f, 100f, 800f, 200f);
        // With no cancel, OK is centred at x 0. Otherwise OK moves to -200 and Cancel sits at 200.
        Kit.Btn("OkButton", content, cancel ? -200f : 0f, -180f, dialog.Ok, 250f, 120f);
        if (cancel)
        {
            Kit.Btn("CancelButton", content, 200f, -180f, dialog.Cancel, 250f, 120f);
        }
        return root;
    }

    /// <summary>The shop pop-up; its close button removes it.</summary>
    static GameObject Shop()
    {
        GameObject root = Kit.Obj("Shop");
        ShopController shop = root.Add<ShopController>();
        root.Add<BannerPause>();
        Canvas canvas = Kit.Canvas("ShopCanvas", root.transform);
        RectTransform panel = Kit.Img("shopPanel", canvas.transform, 0f, 0f, 1400f, 900f).rectTransform;
        Kit.Txt("shopTitle", panel, "Shop", 0f, 350f);
        Kit.Btn("ShopCloseButton", panel, 620f, 380f, shop.OnCloseClicked, 120f, 120f);
        return root;
    }

    /// <summary>The step-done celebration: a few frames, then it removes itself.</summary>
    static GameObject StepDone()
    {
        SpriteRenderer sr = Kit.Spr("StepDoneAnimation", null, 0f, 0f, 6f, 3f);
        sr.sortingLayerName = "UI";
        sr.Add<FrameAnimation>(c =>
        {
            // Four frames grow slightly and return to the first size, each lasting 0.15.
            c.sprites = new[] { Kit.Blank(6f, 3f), Kit.Blank(6.2f, 3.1f), Kit.Blank(6.4f, 3.2f), Kit.Blank(6f, 3f) };
            c.duration = 0.15f;
            c.removeSelfWhenAnimationDone = true;
        });
        return sr.gameObject;
    }

    /// <summary>A burst of particles that removes itself when done.</summary>
    static GameObject Particle(string name)
    {
        GameObject go = Kit.Obj(name);
        // A half-second burst removed by ParticleRemoveFinish.
        go.Add<ParticleSystem>(c => { c.duration = 0.5f; c.startLifetime = 0.5f; });
        go.Add<ParticleRemoveFinish>();
        return go;
    }
}

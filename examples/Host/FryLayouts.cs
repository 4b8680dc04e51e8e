// The host's part: the frying and decoration scenes, the frying poses of the ten foods, the failed-fry smoke, the detail menus, the eat layer and the share pop-up.
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class FryLayouts
{
    /// <summary>
    /// These names serve both as decoration prefab paths in Register and as category button names
    /// in Decoration. Their order sets the buttons from top to bottom.
    /// </summary>
    static readonly string[] Decorations = { "plate", "sauce", "drink", "side-dish" };

    public static void Register()
    {
        // Each food gets its sprite set loaded and a frying prefab registered. The foreach
        // variable is fresh per iteration, so each factory closure builds its own food.
        foreach (string food in Layouts.Foods)
        {
            Kit.Sprites("FryFood/food/" + food + "0");
            Engine.RegisterPrefab("Prefabs/FoodFrying/" + food + "Frying", () => Frying(food));
        }
        foreach (string name in Decorations)
        {
            Engine.RegisterPrefab("Prefabs/Decoration/" + name, () => DetailContent(name));
        }
        Engine.RegisterPrefab("Prefabs/fryFailedSmoke", FailedSmoke);
        Engine.RegisterPrefab("Prefabs/Decoration/iconLock", IconLock);
        Engine.RegisterPrefab("Prefabs/EatLayer", EatLayer);
        Engine.RegisterPrefab("Prefabs/SharePopUp", SharePopUp);
        Engine.RegisterScene("FryFood", FryFood);
        Engine.RegisterScene("Decoration", Decoration);
    }

    /// <summary>Sets a field the inspector serialises, public or private.</summary>
    static void Set(Component c, string field, object value)
    {
        // GetField returns null when no instance field of that name is found on the runtime type,
        // and SetValue then throws NullReferenceException. The value must be assignable to the
        // field's type.
        c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
    }

    /// <summary>The fryer: the switch lights it, the plate flies in and tips the pieces into the oil, the basket lifts them out.</summary>
    static void FryFood()
    {
        Kit.Camera();
        Kit.Obj("AndroidBackKey").Add<AndroidBackKeyComponent>();
        // Pushes the background to z 5, while the machine pieces stay at z 0 or nearer.
        Kit.Pic("fryBackground", null, 0f, 0f, 17.8f, 10f).transform.position = new Vector3(0f, 0f, 5f);

        Transform machine = Kit.Obj("machine").transform;
        Kit.Pic("fryer", machine, 0f, -1.6f, 7f, 3f);
        SpriteRenderer oil = Kit.Pic("oil", machine, 0f, -0.3f, 5f, 1.2f);
        SpriteRenderer oilAni = Kit.Pic("oilAni", machine, 0f, -0.1f, 5f, 1f);
        // The oil animation cycles oil, blank, oil at 0.15 each and starts inactive.
        oilAni.Add<FrameAnimation>(c => { c.sprites = new[] { oil.sprite, Kit.Blank(5f, 1.1f), oil.sprite }; c.duration = 0.15f; });
        oilAni.gameObject.SetActive(false);
        GameObject frying = Kit.Obj("foodFrying", machine);
        // The basket's collider (4 × 1.5) starts disabled.
        frying.Add<BoxCollider2D>(c => { c.size = new Vector2(4f, 1.5f); c.enabled = false; });
        Transform frameTop = Kit.Pic("frameTop", machine, 0f, -0.4f, 4.4f, 0.3f).transform;
        // localPosition is set again to give frameTop z -0.2, keeping the same x and y so it sits
        // just in front of the frame.
        frameTop.localPosition = new Vector3(0f, -0.4f, -0.2f);
        SpriteRenderer frame = Kit.Spr("frame", machine, 0f, -0.4f, 4.4f, 1.4f);
        // FrameMove receives the frame top and the frying container as transforms to move together
        // with the frame, set by field name.
        Set(frame.Add<FrameMove>(), "moveTogetherTransforms", new[] { frameTop, frying.transform });
        SpriteRenderer switcher = Kit.Spr("switch", machine, 2.8f, -2.5f, 0.8f, 0.8f);
        switcher.Add<TouchMoveEvent>(c => c.isCanDrag = false);
        SpriteRenderer fingerSwitch = Kit.Pic("fingerSwitch", machine, 3.1f, -2.8f, 0.6f, 0.6f);
        SpriteRenderer lamp = Kit.Pic("lamp", machine, 2.8f, -1.9f, 0.4f, 0.4f);
        lamp.gameObject.SetActive(false);
        ParticleSystem oilParticle = Kit.Obj("oilParticle", machine, 0f, 0f).Add<ParticleSystem>();
        ParticleSystem smokeParticle = Kit.Obj("smokeParticle", machine, 0f, 1f).Add<ParticleSystem>();

        SpriteRenderer plate = Kit.Spr("beforeFryPlate", null, -11f, -3f, 3f, 1f);
        // Path waypoints: from the start at (-11, -3) through (-8, -1.8) to (-5.5, -3).
        plate.Add<DOTweenPath>(c => c.wps = new List<Vector3> { new Vector3(-8f, -1.8f, 0f), new Vector3(-5.5f, -3f, 0f) });
        // This is the same frying Transform handed to FryController below, so both controllers
        // refer to one container.
        plate.Add<FoodController>(c => c.foodFryingContainer = frying.transform);

        SpriteRenderer fried = Kit.Pic("fryedFoodPlate", null, 11f, 1.8f, 3f, 1f);
        // autoPlay is false, so the fried plate stays at x 11 until the tween is played, then
        // moves to (2.7, 1.8) over 0.8 s.
        fried.Add<DOTweenAnimation>(c =>
        {
            c.animationType = DOTweenAnimationType.Move;
            c.endValueV3 = new Vector3(2.7f, 1.8f, 0f);
            c.duration = 0.8f;
            c.autoPlay = false;
        });

        FryController fry = Kit.Obj("FryController").Add<FryController>(c =>
        {
            c.lamp1 = lamp.transform;
            c.fingerSwitcher = fingerSwitch.transform;
            c.switcher = switcher.transform;
            c.beforeFryContainer = plate.transform;
        });
        // These fields are set by name through reflection rather than assigned; each string must
        // match the field name exactly, spelling included.
        Set(fry, "foodFringContainer", frying.transform);
        Set(fry, "oilAniTranform", oilAni.transform);
        Set(fry, "machineRoot", machine);
        Set(fry, "fryedFoodPlate", fried.transform);
        Set(fry, "oilParticle", oilParticle);
        Set(fry, "smokeParticle", smokeParticle);
        Set(fry, "moveFrameTransform", frame.transform);
        Set(fry, "frameTop", frameTop);
    }

    /// <summary>Where a food's pieces lie in the oil: children "0", "1", ... in pairs down the basket, a little turned.</summary>
    static GameObject Frying(string food)
    {
        GameObject root = Kit.Obj(food + "Frying");
        for (int i = 0; i < 6; i++)
        {
            // i / 2 is integer division, so pieces pair up in rows 0.35 apart, alternating left
            // and right, and each turns 20° more. i = 0 gives (-0.7, -0.1, -50°), i = 1 gives
            // (0.7, -0.1, -30°), i = 2 gives (-0.7, -0.45, -10°), and i = 5 gives (0.7, -0.8,
            // 50°).
            Kit.Obj(i.ToString(), root.transform, i % 2 == 0 ? -0.7f : 0.7f, -0.1f - (i / 2) * 0.35f).transform.localRotation = Quaternion.Euler(0f, 0f, i * 20f - 50f);
        }
        return root;
    }

    /// <summary>A puff of smoke over the burnt batch, with a burst of smoke particles.</summary>
    static GameObject FailedSmoke()
    {
        SpriteRenderer smoke = Kit.Pic("fryFailedSmoke", null, 0f, 0.5f, 4f, 3f, 0f);
        // The smoke starts at 0.4 scale.
        smoke.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        smoke.Add<SmokeController>();
        GameObject burst = Kit.Obj("smokeBurst", smoke.transform);
        // Play is called during setup, so the burst starts as soon as the prefab is built.
        burst.Add<ParticleSystem>(c => { c.duration = 1f; c.startLifetime = 1f; c.Play(); });
        burst.Add<ParticleRemoveFinish>();
        return smoke.gameObject;
    }

    /// <summary>The decoration screen: category menu, detail menu, plate with the fried food and the chosen items.</summary>
    static void Decoration()
    {
        Kit.Camera();
        Kit.Obj("AndroidBackKey").Add<AndroidBackKeyComponent>();
        Canvas canvas = Kit.Canvas();
        Transform ct = canvas.transform;
        Kit.Img("decorationBackground", ct, 0f, 0f, 1920f, 1080f);
        Image plate = Kit.Img("plate", ct, 100f, -80f, 800f, 560f);
        // The plate's content image starts hidden.
        Kit.Img("content", plate.transform, 0f, 0f, 800f, 560f).gameObject.SetActive(false);
        // flyPlateParent covers exactly the plate's rectangle.
        RectTransform flyPlateParent = Kit.UI("flyPlateParent", ct, 100f, -80f, 800f, 560f);
        Image plateFood = Kit.Img("plateFood", ct, 100f, -60f, 420f, 260f);
        RectTransform sauce = Chosen("sauce", ct, -260f, -320f);
        RectTransform drink = Chosen("drink", ct, 700f, 80f);
        RectTransform sideDish = Chosen("side-dish", ct, 480f, -330f);

        RectTransform category = Kit.Img("category", ct, -1060f, 0f, 200f, 1000f).rectTransform;
        RectTransform view = Kit.UI("Scroll View", category, 0f, 0f, 200f, 1000f);
        ScrollViewController menu = view.Add<ScrollViewController>();
        RectTransform items = Kit.UI("content", view, 0f, 0f, 200f, 1000f);
        for (int i = 0; i < Decorations.Length; i++)
        {
            Button b = null;
            // b is declared before assignment so the click lambda can refer to the button being
            // created. It is read only at click time, when it is already set, and each iteration
            // gets its own b.
            b = Kit.Btn(Decorations[i], items, 0f, 330f - i * 220f, () => menu.Clicked(b.transform), 160f, 160f);
        }
        RectTransform detail = Kit.Img("categoryDetail", ct, -1120f, 0f, 320f, 1000f).rectTransform;
        Kit.UI("Scroll View", detail, 0f, 0f, 320f, 1000f).Add<ScrollRect>();

        ParticleSystem sparkle = Kit.Obj("flyDoneParticle").Add<ParticleSystem>(c => { c.duration = 0.5f; c.startLifetime = 0.5f; c.loop = false; });
        DecorationController deco = Kit.Obj("DecorationController").Add<DecorationController>(c =>
        {
            c.categoryRoot = category;
            c.categoryDetailRoot = detail;
            c.canvas = canvas;
            c.plateDefaultSprite = plate.sprite;
            // This is the same path that Register binds to IconLock.
            c.iconLockPrefab = Resources.Load<GameObject>("Prefabs/Decoration/iconLock");
            c.plate = plate.rectTransform;
            c.plateFood = plateFood.rectTransform;
            c.sauce = sauce;
            c.drink = drink;
            c.sideDish = sideDish;
            c.flyPlateParent = flyPlateParent;
            c.par = sparkle;
        });
        // Reset and Next are created after the controller so their handlers can bind to its
        // methods.
        Kit.Btn("Reset", ct, 840f, 420f, deco.ResetClicked, 160f, 120f);
        Kit.Btn("Next", ct, 840f, -420f, deco.NextClicked, 160f, 120f);
    }

    /// <summary>A chosen item's place on the table, hidden until an item of that category lands there.</summary>
    static RectTransform Chosen(string name, Transform parent, float x, float y)
    {
        RectTransform rt = Kit.UI(name, parent, x, y, 260f, 260f);
        Kit.Img("content", rt, 0f, 0f, 260f, 260f);
        // The place starts inactive; the image inside it is built visible.
        rt.gameObject.SetActive(false);
        return rt;
    }

    /// <summary>A detail menu: items "0".."9" of a category, each reporting its click to the content.</summary>
    static GameObject DetailContent(string name)
    {
        RectTransform content = Kit.UI(name, null, 0f, 0f, 320f, 2200f);
        ScrollContentController scroll = content.Add<ScrollContentController>();
        for (int i = 0; i < 10; i++)
        {
            Button b = null;
            // Ten items step down by 220: item 0 at y 380, item 9 at y -1600, within the content's
            // 2200 height.
            b = Kit.Btn(i.ToString(), content, 0f, 380f - i * 220f, () => scroll.Clicked(b.transform), 220f, 200f);
        }
        return content.gameObject;
    }

    /// <summary>The lock shown on a locked detail item.</summary>
    static GameObject IconLock()
    {
        return Kit.Img("iconLock", null, 0f, 0f, 80f, 80f).gameObject;
    }

    /// <summary>The eat layer: the 2D table with the food to bite and the glass to drink, and its canvas of buttons.</summary>
    static GameObject EatLayer()
    {
        GameObject root = Kit.Obj("EatLayer");
        Transform layer = Kit.Obj("EatGameLayer", root.transform).transform;
        Canvas canvas = Kit.Canvas("Canvas", root.transform);
        // The scaler is given the CanvasScaler of this layer's own canvas, found with
        // GetComponent.
        layer.Add<Native2DLayerScaler>(c => c.referenceCanvas = canvas.GetComponent<CanvasScaler>());
        Kit.Pic("eatBackground", layer, 0f, 0f, 17.8f, 10f).transform.localPosition = new Vector3(0f, 0f, 5f);
        SpriteRenderer plate = Kit.Pic("eatPlate", layer, 0f, -0.5f, 6f, 4f);
        // The plate starts at 0.8 scale and z 1; the scale tween below grows it to one.
        plate.transform.localPosition = new Vector3(0f, -0.5f, 1f);
        plate.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        SpriteRenderer food = Kit.Spr("food", layer, 0f, -0.3f, 3f, 2f);
        Painter painter = food.Add<Painter>();
        // The bite shape is the texture of a 0.6 × 0.6 blank sprite.
        food.Add<TouchEat>(c => { c.painter = painter; c.eatShapeTex = Kit.Blank(0.6f, 0.6f).texture; });
        Kit.Pic("eatSauce", layer, -4f, -2f, 1.5f, 1.2f);
        Kit.Pic("eatSideDish", layer, 3.4f, -2.6f, 1.8f, 1.2f);
        SpriteRenderer glass = Kit.Spr("glass", layer, 5.5f, -0.5f, 1.4f, 2.6f);
        SpriteRenderer drink = Kit.Pic("drink", glass.transform, 0f, -0.1f, 1.2f, 2.2f);
        glass.Add<TouchDrink>(c => c.transfomrWithDrinkSprite = drink.transform);

        Transform ct = canvas.transform;
        EatUIController ui = canvas.Add<EatUIController>();
        // Buttons start at x ±1100 and slide in to ±840. Slide returns the component it was given,
        // so the Button can be kept.
        Button back = Slide(Kit.Btn("back", ct, -1100f, 420f, ui.BackClicked, 140f, 140f), -840f, 420f);
        Button home = Slide(Kit.Btn("home", ct, -1100f, 240f, ui.HomeClicked, 140f, 140f), -840f, 240f);
        Button next = Slide(Kit.Btn("next", ct, 1100f, -420f, ui.NextClicked, 140f, 140f), 840f, -420f);
        Button share = Slide(Kit.Btn("share", ct, 1100f, 420f, ui.ShareClicked, 140f, 140f), 840f, 420f);
        // TouchDrink is fetched back with GetComponent because the value returned by Add was not
        // kept.
        TouchDrink drinking = glass.GetComponent<TouchDrink>();
        Button again = Slide(Kit.Btn("eatAgain", ct, 1100f, 240f, drinking.Reset, 140f, 140f), 840f, 240f);
        RectTransform title = Kit.Img("title", ct, 0f, 700f, 800f, 160f).rectTransform;
        Kit.Txt("titleText", title, "Enjoy your meal!", 0f, 0f, 700f, 120f);
        // The title slides from y 700 to 420.
        Slide(title.GetComponent<Image>(), 0f, 420f);
        Image mask = Kit.Img("whiteMask", ct, 0f, 0f, 1920f, 1080f);
        mask.color = new Color(1f, 1f, 1f, 0f);
        mask.enabled = false;
        // The order is back, home, next, share, eat again.
        ui.buttonsTransformWithAnimationPath = new Transform[] { back.transform, home.transform, next.transform, share.transform, again.transform };
        ui.titleTransformAnimationPath = title;
        ui.maskImg = mask.transform;

        // The plate settles in; then the buttons and the title come in.
        plate.Add<DOTweenAnimation>(c =>
        {
            c.animationType = DOTweenAnimationType.Scale;
            c.endValueV3 = Vector3.one;
            c.duration = 0.5f;
            // Both listeners run when the 0.5 s scale tween completes, in the order they were
            // added.
            c.onComplete.AddListener(ui.PlayUiAnimation);
            c.onComplete.AddListener(ui.TitleAnimation);
        });
        return root;
    }

    /// <summary>A UI element that slides to x, y when its animation is played.</summary>
    static T Slide<T>(T ui, float x, float y) where T : Component
    {
        ui.Add<DOTweenAnimation>(c =>
        {
            c.animationType = DOTweenAnimationType.Move;
            c.endValueV3 = new Vector3(x, y, 0f);
            c.duration = 0.5f;
            // OutBack overshoots the end point slightly before settling.
            c.easeType = Ease.OutBack;
            c.autoPlay = false;
        });
        return ui;
    }

    /// <summary>The share pop-up: white flash, the picture in its frame, Save, Email and Close.</summary>
    static GameObject SharePopUp()
    {
        RectTransform root = Kit.UI("SharePopUp", null, 0f, 0f, 1920f, 1080f);
        // A fully transparent full-screen image.
        Kit.Img("TouchMask", root, 0f, 0f, 1920f, 1080f).color = new Color(0f, 0f, 0f, 0f);
        RectTransform content = Kit.UI("Content", root, 0f, 0f, 1000f, 800f);
        Kit.Img("frame", content, 0f, 40f, 1000f, 640f);
        RawImage pic = Kit.UI("pic", content, 0f, 40f, 900f, 540f).Add<RawImage>();
        ScreenShotPopUP popUp = root.Add<ScreenShotPopUP>(c => c.pic = pic);
        Kit.Btn("Save", content, -200f, -340f, popUp.OnSaveClicked, 240f, 110f);
        Kit.Btn("Email", content, 200f, -340f, popUp.OnClickEmail, 240f, 110f);
        Kit.Btn("Close", content, 480f, 380f, popUp.OnClickClose, 110f, 110f);
        // Added last, so as the final child it draws over everything else in the pop-up. It starts
        // fully transparent.
        Kit.Img("WhiteBlur", root, 0f, 0f, 1920f, 1080f).color = new Color(1f, 1f, 1f, 0f);
        return root.gameObject;
    }
}

// The host's part: the batter-and-dip scene (FoodMix), the coating scene (MakePowder) and the ten foods' plates and pieces.
using UnityEngine;
using UnityEngine.Events;

public static class MixLayouts
{
    // How many pieces each food's plate holds, in the order of Layouts.Foods.
    static readonly int[] pieces = { 3, 4, 3, 2, 4, 4, 1, 4, 4, 4 };
    const float PieceW = 0.9f, PieceH = 0.6f;

    public static void Register()
    {
        Engine.RegisterScene("FoodMix", FoodMix);
        Engine.RegisterScene("MakePowder", MakePowder);
        for (int i = 0; i < Layouts.Foods.Length; i++)
        {
            string name = Layouts.Foods[i];
            int n = pieces[i];
            Kit.Sprites("CoatePowder/food/" + name + "0");
            Engine.RegisterPrefab("Prefabs/FoodBeforeDip/" + name + "BeforeDipInPlate", () => BeforeDip(name, n));
            Engine.RegisterPrefab("Prefabs/FoodAfterDip/" + name + "AfterDip", () => AfterDip(name, n));
            Engine.RegisterPrefab("Prefabs/FoodBeforeCoate/" + name, () => BeforeCoate(name, n));
            Engine.RegisterPrefab("Prefabs/FoodAfterCoate/" + name + "PlateEnd", () => PlateEnd(name, n));
        }
    }

    /// <summary>Batter and dip: the big bowl, the seasoning bowl with two eggs, the spoon and the dipped plate.</summary>
    static void FoodMix()
    {
        Kit.Camera();
        GameObject layer = Kit.Obj("GameLayer");
        Transform t = layer.transform;
        GameLayerController game = layer.Add<GameLayerController>();
        layer.Add<AndroidBackKeyComponent>();

        // The big bowl flies in from the left; the batter (shown by the first stir), the cracked eggs,
        // the dip area and the stirring area belong to it.
        SpriteRenderer bowl = Kit.Spr("bowl", t, -12f, 1f, 3.6f, 2.2f);
        MoveIn(bowl, 0f, 1f, game.BowlIn, game.BowlInDown);
        Sprite[] batter = Frames("batter", 10, 3f, 1.2f);
        SpriteRenderer mix = Kit.Spr("eggMix", bowl.transform, 0f, 0.1f, 3f, 1.2f);
        mix.sprite = batter[0];
        mix.Add<ChangeSpriteFrameByPercent>(c => { c.targetSpriteRender = mix; c.frameSprites = batter; });
        mix.gameObject.SetActive(false);
        GameObject dipArea = Kit.Obj("dipRect", bowl.transform);
        dipArea.Add<BoxCollider2D>(c => c.size = new Vector2(3f, 1.6f));
        GameObject stirArea = Kit.Obj("spoonMoveRect", bowl.transform, 0f, 0.8f);
        stirArea.Add<BoxCollider2D>(c => c.size = new Vector2(3.6f, 1.2f));

        // The seasoning bowl, its cover and the two eggs fly in from the right together.
        MoveIn(Kit.Spr("seasoning-bowl", t, 13.5f, -1f, 2.6f, 1.2f), 5.5f, -1f, game.EggIn, game.EggInDown);
        MoveIn(Kit.Spr("seasoning-bowl_cover", t, 13.5f, -1.3f, 2.6f, 0.6f), 5.5f, -1.3f);
        for (int i = 0; i < 2; i++)
        {
            Transform broken = Crack("seasoning-bowl_egg" + i + "_broken", bowl.transform, -0.4f + 0.6f * i, -0.2f);
            SpriteRenderer egg = Kit.Spr("seasoning-bowl_egg" + i, t, 13f + i, -0.4f, 0.6f, 0.8f);
            egg.Add<Egg>(e => e.eggToBroken = broken);
            MoveIn(egg, 5f + i, -0.4f);
        }

        SpriteRenderer spoon = Kit.Spr("spoon", t, 11f, 2.5f, 0.5f, 3f);
        spoon.Add<TouchMoveEvent>();
        spoon.Add<Spoon>(s => { s.spoonMixContainerTransform = bowl.transform; s.spoonMoveRectTransform = stirArea.transform; });
        SpriteRenderer dipped = Kit.Spr("foodDippedPlate", t, 9.5f, -2.8f, 3.4f, 1.4f);

        game.bigBowl = bowl.transform;
        game.spoon = spoon.transform;
        game.eggMix = mix.transform;
        game.spoonMoveRectTransform = stirArea.transform;
        game.foodRectTranform = dipArea.transform;
        game.foodDippedPlate = dipped.transform;
        Kit.Btn("menu", Kit.Canvas().transform, -860f, 440f, game.GoToMenu);
    }

    /// <summary>Coating: the controller loads the food's plates, tray and pieces itself.</summary>
    static void MakePowder()
    {
        Kit.Camera();
        GameObject layer = Kit.Obj("CoatePowderLayer");
        CoatePowderController coat = layer.Add<CoatePowderController>();
        layer.Add<AndroidBackKeyComponent>();
        Kit.Btn("menu", Kit.Canvas().transform, -860f, 440f, coat.GoToMenu);
    }

    /// <summary>The plate of raw pieces that slides in after mixing; every child is a piece.</summary>
    static GameObject BeforeDip(string name, int n)
    {
        SpriteRenderer plate = Kit.Spr(name + "BeforeDipInPlate", null, -9f, -2.8f, 3.4f, 1.4f);
        plate.Add<FoodBeforeDip>(f =>
        {
            f.dippingSprite = Frames(name + "-dipping", 1, PieceW, PieceH)[0];
            f.dipDoneSprite = Frames(name + "-dipped", 1, PieceW, PieceH)[0];
        });
        for (int i = 0; i < n; i++)
        {
            Kit.Spr(name + i, plate.transform, Row(i, n), 0f, PieceW, PieceH);
        }
        return plate.gameObject;
    }

    /// <summary>The dipped pieces on a plate: children "0".."n-1" give the slots (also used for frying).</summary>
    static GameObject AfterDip(string name, int n)
    {
        GameObject root = Kit.Obj(name + "AfterDip");
        for (int i = 0; i < n; i++)
        {
            SpriteRenderer piece = Kit.Spr(string.Empty + i, root.transform, Row(i, n), 0f, PieceW, PieceH);
            // The fried and the burnt look, see-through until frying fades one in.
            foreach (string look in new[] { "fryok", "failed" })
            {
                Kit.Pic(look, piece.transform, 0f, 0f, PieceW, PieceH, 0f);
            }
        }
        return root;
    }

    /// <summary>The coating set: left plate with the pieces, right plate with its stack marker, powder tray.</summary>
    static GameObject BeforeCoate(string name, int n)
    {
        GameObject root = Kit.Obj(name);
        SpriteRenderer left = Kit.Spr("leftPlate", root.transform, -12f, 0f, 3f, 4.4f);
        SpriteRenderer right = Kit.Spr("rightPlate", root.transform, 12f, 0f, 3f, 4.4f);
        Kit.Obj("foodReadyTop", right.transform, 0.6f, 1.7f);
        BoxCollider2D tray = Kit.Spr("powderTray", root.transform, 0f, -0.5f, 4.4f, 3f).GetComponent<BoxCollider2D>();
        for (int i = 0; i < n; i++)
        {
            SpriteRenderer piece = Kit.Spr(name + i, left.transform, 0f, Column(i, n), PieceW, PieceH);
            piece.Add<TouchMoveEvent>();
            piece.Add<CoateFood>(f => f.coateRectCollider2d = tray);
        }
        return root;
    }

    /// <summary>The coated pieces' finish places on the centred plate: children "0".."n-1".</summary>
    static GameObject PlateEnd(string name, int n)
    {
        GameObject root = Kit.Obj(name + "PlateEnd");
        for (int i = 0; i < n; i++)
        {
            Kit.Obj(string.Empty + i, root.transform, i % 2 == 0 ? -0.4f : 0.4f, Column(i, n));
        }
        return root;
    }

    /// <summary>An egg's crack animation, hidden until the egg reaches the bowl.</summary>
    static Transform Crack(string name, Transform parent, float x, float y)
    {
        Sprite[] frames = Frames("egg-crack", 4, 0.8f, 0.8f);
        SpriteRenderer sr = Kit.Spr(name, parent, x, y, 0.8f, 0.8f);
        sr.sprite = frames[0];
        sr.Add<FrameAnimation>(a => { a.sprites = frames; a.duration = 0.15f; });
        sr.gameObject.SetActive(false);
        return sr.transform;
    }

    /// <summary>A MoveActionPlugin moving to local x, y, its done event wired to the actions.</summary>
    static void MoveIn(Component c, float x, float y, params UnityAction[] done)
    {
        c.Add<MoveActionPlugin>(m =>
        {
            m.targetPosition = new Vector2(x, y);
            foreach (UnityAction action in done)
            {
                m.m_MoveActionTrigger.m_ActionDoneEvent.AddListener(action);
            }
        });
    }

    /// <summary>Blank sprites of w x h named name0, name1, ... (name alone for one frame), on one texture.</summary>
    static Sprite[] Frames(string name, int count, float w, float h)
    {
        Sprite blank = Kit.Blank(w, h);
        Sprite[] frames = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            frames[i] = Sprite.Create(blank.texture, blank.rect, new Vector2(0.5f, 0.5f));
            frames[i].name = count == 1 ? name : name + i;
        }
        return frames;
    }

    static float Row(int i, int n)
    {
        return (i - (n - 1) * 0.5f) * 0.8f;
    }

    static float Column(int i, int n)
    {
        return (n - 1) * 0.5f - i;
    }
}

/*
 * Unrelated static helpers, sharing no state: sprite sorting layers, collider bounds, UI
 * coordinate conversion between RectTransforms, and drawing a texture into a render texture.
 */
using UnityEngine;

public class CommonFunction
{
	#region 杂项
	public static void ChangeSpriteRenderSortName 
		(Transform tr, string newName, bool recursive = true)
	{
		SpriteRenderer sr = tr.GetComponent<SpriteRenderer> ();
		if (sr) 
		{
            sr.sortingLayerName = newName;
		}

        if (!recursive)
        {
            return;
        }

		// Recurses depth-first into every descendant; objects without a SpriteRenderer are passed
		// over.
		foreach (Transform child in tr) 
		{
			ChangeSpriteRenderSortName (child, newName, recursive);
		}
	}

	/// 从2dCollider取得世界坐标位置和大小
	public static Rect GetWorldRectFromCollider(Transform colliderObjTransform, BoxCollider2D bc2d)
	{
		Bounds bounds = bc2d.bounds;
		// Size comes from the collider bounds but the centre is the transform position, so a
		// collider offset does not move the rect.
		return new Rect{ size=bounds.size, 
			center=colliderObjTransform.position};
	}

    public static Vector2 switchToRectTransform(RectTransform from, RectTransform to)
    {
        Vector2 localPoint;
        Vector2 fromPivotDerivedOffset = new Vector2(from.rect.width * from.pivot.x + from.rect.xMin, from.rect.height * from.pivot.y + from.rect.yMin);
        // The null camera makes these conversions treat the canvas as Screen Space Overlay.
        Vector2 screenP = RectTransformUtility.WorldToScreenPoint(null, from.position);
        screenP += fromPivotDerivedOffset;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);
        Vector2 pivotOffset = new Vector2(to.rect.width * to.pivot.x + to.rect.xMin, to.rect.height * to.pivot.y + to.rect.yMin);
        return to.anchoredPosition + localPoint - pivotOffset;
    }

    public static Vector2 GetUIPosition(RectTransform from, RectTransform to)
    {
        Vector2 localPoint;
        Vector2 screenP = RectTransformUtility.WorldToScreenPoint(null, from.position);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(to, screenP, null, out localPoint);
        return localPoint;
    }

    public static void RenderToRenderTexture (RenderTexture rndTex, Texture tex, Vector3 position, Material mat)
    {
        GL.PushMatrix ();
        // With top set to 0, position is read in pixels with y growing downward, and the texture
        // is drawn centred on it.
        GL.LoadPixelMatrix (0, rndTex.width, rndTex.height, 0);
        RenderTexture.active = rndTex;
        float width = tex.width;
        float height = tex.height;
        Rect place = new Rect (position.x - width * 0.5f
            , position.y - height * 0.5f, width, height);
        Graphics.DrawTexture (place, tex, mat);
        // Clearing the active target and popping the matrix restores the state set above.
        RenderTexture.active = null;
        GL.PopMatrix ();
    }

    #endregion
}

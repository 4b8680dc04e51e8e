using UnityEngine;

/// <summary>
/// 沾酱前图像
/// </summary>
public class FoodBeforeDip : MonoBehaviour {
    /// <summary>
    /// 沾酱时显示的图像
    /// </summary>
    public Sprite dippingSprite;


    /// <summary>
    /// 沾完酱的存储
    /// </summary>
    public Sprite dipDoneSprite;






}

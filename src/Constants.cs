/*
 * Holds static rectangles centred on the origin, one in screen pixels and one scaled by pixelUnit.
 * Both read Screen once, when the class is first initialized.
 */
using UnityEngine;

public class Constants
{
    public static float pixelUnit = 100f; //设计尺寸的横屏宽度适配度为1920*1080，通过计算点到屏幕边缘的宽度来设置屏幕范围

    public static Rect screenRectGame = new Rect(-Screen.width * 0.5f, -Screen.height * 0.5f, (float)Screen.width, (float)Screen.height);

    public static Rect screenRectUI = new Rect(-Screen.width * pixelUnit * 0.5f, -Screen.height * pixelUnit * 0.5f, Screen.width * pixelUnit, Screen.height * pixelUnit);

   
    public Constants()
    {
        
    }

}

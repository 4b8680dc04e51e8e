/*
 * Applies targetFrameRate, 300 by default, to the application once on Awake.
 */
using UnityEngine;

/// <summary>
/// Frame controller.
/// </summary>
public class FrameController : MonoBehaviour
{
    public int targetFrameRate = 300;

    void Awake()
    {
        Application.targetFrameRate = targetFrameRate;
    }
}

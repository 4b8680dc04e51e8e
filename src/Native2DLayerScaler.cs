/*
 * Once at Start, also in the editor, sets this object's scale to 100 times the reference canvas
 * scale.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class Native2DLayerScaler : MonoBehaviour
{
    public CanvasScaler referenceCanvas;

    void Start()
    {
        if (referenceCanvas)
        {
            transform.localScale = referenceCanvas.transform.localScale * 100;
        }
    }
}

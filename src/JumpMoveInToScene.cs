/*
 * Makes this RectTransform do one jump to targetPoint, delayTime seconds after Start. The jump
 * lasts 0.75 seconds and is jumpPower units high.
 */
using DG.Tweening;
using UnityEngine;
public class JumpMoveInToScene : MonoBehaviour
{
    public float delayTime;
    public Vector2 targetPoint;
    private RectTransform rTran;
    public float jumpPower = 300;
    // Use this for initialization
    void Start()
    {
        Debug.Log("MoveInToScene Start");
        rTran = transform as RectTransform;
        Invoke("DoMove", delayTime);
    }

    private void DoMove()
    {
        // Only an object named PlayButton plays the fly-in sound, so the other instances stay
        // silent.
        if(name.Equals("PlayButton"))
        {
            AudioManager.Instance.PlaySoundEffect("Sound/ingredients_fly_in");
        }
        rTran.DOLocalJump(targetPoint, jumpPower, 1, 0.75f, false).OnComplete(() => {
            
        });
    }
}

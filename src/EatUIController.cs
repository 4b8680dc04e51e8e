/*
 * Drives the eating screen's UI: it plays DOTween animations on the buttons and the title, then
 * lets one click or tap that lands outside any selected UI object slide the title away. The button
 * handlers play the shared click sound and then do one of three things: spawn a pop-up (share or
 * start-over dialog), call a back action supplied from outside, or flash the mask image white
 * before loading the choose scene. TitleAnimation must run before the title can be dismissed,
 * because only its completion callback sets the flag that Update checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class EatUIController : MonoBehaviour {

    public Transform[] buttonsTransformWithAnimationPath;
    public RectTransform titleTransformAnimationPath;
    public UnityAction backClickedAction;
    public Transform maskImg;

    /// <summary>
    /// Set only by the title tween's completion and cleared when the title slides away, so the
    /// dismiss slide runs once per completed title animation.
    /// </summary>
    bool _isTitleShowDone = false;

    private void Update()
    {
        if (!_isTitleShowDone)
        {
            return;
        }
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            return;
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (EventSystem.current.currentSelectedGameObject!=null)
            {
                return;
            }
            // SetRelative makes the move an offset: a title at anchored y 50 ends at 350, rising
            // 300 units over 0.5 s with a backward wind-up ease.
            titleTransformAnimationPath.DOAnchorPos(new Vector2(0, 300), 0.5f).SetEase(Ease.InBack).SetRelative(true);
            _isTitleShowDone = false;
        }
       
    }

    public void PlayUiAnimation()
    {
        foreach (var item in buttonsTransformWithAnimationPath)
        {

            // Each listed transform must carry a DOTweenAnimation, or GetComponent returns null
            // and the DOPlay call throws.
            item.GetComponent<DOTweenAnimation>().DOPlay();
        }
    }

    public void TitleAnimation()
    {
        // Each call adds the listener again, so repeated calls attach the same callback more than
        // once; it only sets the flag.
        titleTransformAnimationPath.GetComponent<DOTweenAnimation>().onComplete.AddListener(EnableCanMoveTitle);
        titleTransformAnimationPath.GetComponent<DOTweenAnimation>().DOPlay();
    }

    void EnableCanMoveTitle()
    {
        _isTitleShowDone = true;
    }

    public void ShareClicked()
    {
        GameObject share = (GameObject)Resources.Load("Prefabs/SharePopUp");
        GameObject gb = Instantiate(share);
        RectTransform sharePopUp = gb.transform as RectTransform;

        // Re-parenting puts the pop-up under this controller's hierarchy; its anchored offset is
        // then zeroed before it is nudged 0.7 world units up.
        sharePopUp.parent = this.transform;
        sharePopUp.anchoredPosition = Vector2.zero;
        sharePopUp.position = new Vector3(sharePopUp.position.x,sharePopUp.position.y+0.7f, sharePopUp.position.z);
    }

    public void NextClicked()
    {
        AudioManager.Instance.PlaySoundEffect(GlobalDataManager.generalButtonEffectPath, 1f);
        // The scene load starts from the fade's midpoint callback, once the mask reaches 0.9 alpha
        // after 0.5 s.
        ShowWhiteBlink(0.5f,GoToChooseScene);
    }

    public void BackClicked()
    {
        AudioManager.Instance.PlaySoundEffect(GlobalDataManager.generalButtonEffectPath, 1f);
        // backClickedAction is assigned from outside; with none set, a back click only plays the
        // sound.
        if (backClickedAction!=null)
        {
            backClickedAction();
        }
    }

    public void HomeClicked()
    {
        GameObject startOverDialog = Instantiate(Resources.Load<GameObject>("Prefabs/StartOverDialog"));
        // Each early return leaves the dialog on screen without an OK action wired.
        if (startOverDialog == null)
        {
            return;
        }
        var dialogController = startOverDialog.GetComponent<DialogController>();
        if (dialogController == null)
        {
            return;
        }
        dialogController.okClickAction = () =>
         {
             SceneController.ChangeToSceneWithFade("HomeScene", new Color(1f, 1f, 1f, 0.5f)); //调用转场
         };
    }

    void GoToHomeScene()
    {
        SceneManager.LoadSceneAsync("HomeScene");
    }

    void GoToChooseScene()
    {
        SceneManager.LoadSceneAsync("ChooseScene");
    }

    /// <summary>
    /// Fades the mask in to 0.9 alpha over durtion, runs doneAction at the peak, then fades out in
    /// half that time; with the defaults that is 0.5 s in and 0.25 s out. Without maskImg or an
    /// Image on it nothing happens, and doneAction never runs.
    /// </summary>
    public void ShowWhiteBlink(float durtion = 0.5f, UnityAction doneAction = null)
    {
        if (maskImg) {
            Image imgComponent = maskImg.GetComponent<Image>();
            if (imgComponent == null)
            {
                return;
            }
            imgComponent.enabled = true;
            imgComponent.DOFade(0.9f, durtion).OnComplete(delegate
            {
                if (doneAction != null)
                {
                    doneAction();
                }
                imgComponent.DOFade(0f, durtion / 2).OnComplete(() => { });
            });
        }
        
    }


}

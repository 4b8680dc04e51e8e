/*
 * Shows a pop-up holding a screenshot of the scene taken without the game's buttons and title,
 * with save, email and close actions. Start finds the canvas and the pop-up's children, shrinks
 * the content to zero and, after an optional white flash, runs the capture coroutine. That
 * coroutine hides the named canvas children for one frame, restores them, captures, fits the image
 * to the screenshot's aspect ratio and scales the content in. Closing is allowed only after the
 * scale-in ends, save results arrive through PluginManager events, and the texture and plugin
 * capture are released on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ScreenShotPopUP : MonoBehaviour
{
    public RawImage pic;
    private bool _showWhiteBlur = true;
    Transform contentTr;
    Transform _whiteBlur;
    bool _isCanCloseing = false;
    /// <summary>
    /// Each name must be a direct child of the Canvas; Find returns null for a missing one and the
    /// hide loop then throws.
    /// </summary>
    private string[] _hiddenUIsName = { "back", "home", "next", "share", "title", "eatAgain" };

    Transform _canvas;
    // Use this for initialization
    IEnumerator Start()
    {
        AudioManager.Instance.PlaySoundEffect("Sound/pop_up_open", 1f);
        _canvas = GameObject.Find("Canvas").transform;
        this.transform.localScale = Vector3.one;
        _whiteBlur = this.transform.Find("WhiteBlur");
        contentTr = this.transform.Find("Content");
        contentTr.localScale = Vector3.zero;
        // With the flash, the capture starts from the fade-out's completion 0.2 s later rather
        // than being awaited, so Start finishes before the screenshot is taken.
        if (_showWhiteBlur)
        {
            _whiteBlur.GetComponent<Image>().DOFade(1, 0.1f).OnComplete(delegate {
                _whiteBlur.GetComponent<Image>().DOFade(0, 0.1f).OnComplete(() =>
                {
                    StartCoroutine("ShootScreenWithOutButtons");

                });
            });
        }
        else {
            yield return StartCoroutine("ShootScreenWithOutButtons");
        }
    }

    IEnumerator ShootScreenWithOutButtons()
    {
       
            foreach (var name in _hiddenUIsName)
            {
                _canvas.Find(name).transform.gameObject.SetActive(false);
            }
            // Waiting until the end of the frame gives one rendered frame with the named UI
            // hidden.
            yield return new WaitForEndOfFrame();
            foreach (var name in _hiddenUIsName)
            {
                _canvas.Find(name).transform.gameObject.SetActive(true);
            }
            #region get Pic
            Texture2D texture = ScreenShotPlugin.Capture(false);
            pic.texture = texture;
            // The image is resized to the texture's aspect ratio: a 400×200 box (2.0) showing a
            // 1.78 capture keeps its width and becomes 225 tall, while a 300×200 box (1.5) keeps
            // its height and widens to about 356.
            float textureSc = texture.width * 1.0f / texture.height;
            float currSc = pic.rectTransform.sizeDelta.x * 1.0f / pic.rectTransform.sizeDelta.y;
            if (currSc > textureSc)
            {
                Vector2 size = pic.rectTransform.sizeDelta;
                size.y = size.x / textureSc;
                pic.rectTransform.sizeDelta = size;
            }
            else {
                Vector2 size = pic.rectTransform.sizeDelta;
                size.x = size.y * textureSc;
                pic.rectTransform.sizeDelta = size;
            }

      
        #endregion
        PopUpScaleIn();
    }

    void PopUpScaleIn()
    {
        // A zero-duration fade sets the touch mask straight to 0.4 alpha.
        this.transform.Find("TouchMask").GetComponent<Image>().DOFade(0.4f, 0f);
        contentTr.DOScale(new Vector3(1f, 1f), 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
        {
            // Closing is enabled only here, so clicks during the scale-in are ignored.
            _isCanCloseing = true;
        });
    }

    void SaveToAlbum()
    {
        if (enabled && pic.texture != null)
            ScreenShotPlugin.ScreenshotWriteToAlbum();
    }


    public void OnSaveClicked()
    {
        AudioManager.Instance.PlaySoundEffect(GlobalDataManager.generalButtonEffectPath, 1f);
        // The save runs from the permission callback, and only when permission is granted;
        // SaveToAlbum also skips when this component is disabled or no picture is set.
        PluginManager.Instance.OnPermissionAction = delegate (bool value) {
            if (value)
            {
                SaveToAlbum();
            }

        }; 
        PluginManager.Instance.RequestPermission();
    }

    public void OnClickClose()
    {
        if (!_isCanCloseing)
        {
            return;
        }
        AudioManager.Instance.PlaySoundEffect("Sound/pop_up_close", 1f);
        // Cleared before the shrink so further clicks cannot start a second close tween.
        _isCanCloseing = false;

        contentTr.DOScale(new Vector3(0, 0), 0.5f).SetEase(Ease.InBack).OnComplete(delegate
        {
            Destroy(this.gameObject);
        });

    }

    public void OnClickEmail()
    {
        AudioManager.Instance.PlaySoundEffect(GlobalDataManager.generalButtonEffectPath, 1f);
        // With no network, an alert is shown instead of composing the email.
        if(PluginManager.netAvailable)
        {
            ScreenShotPlugin.SendEmail();
        }
        else {
            PluginManager.Instance.internalSDk.popAlertDialog("Network is NOT available.");
        }
        
        

    }




    #region Register Events
    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps the save handlers attached only
    /// while the pop-up is enabled.
    /// </summary>
    void OnEnable()
    {
        PluginManager.Instance.OnImageSaveSuccessed += OnImageSaveSuccessed;
        PluginManager.Instance.OnImageSaveFailed += OnImageSaveFailed;
    }

    void OnDisable()
    {
        PluginManager.Instance.OnImageSaveSuccessed -= OnImageSaveSuccessed;
        PluginManager.Instance.OnImageSaveFailed -= OnImageSaveFailed;
    }

    void OnMailUnable()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Device is unable to send email.");
    }
    void OnMailComposeResultSent()
    {
        PluginManager.Instance.internalSDk.popAlertDialog("Mail Sent Successfully.");
    }
    #endregion
    #region EventsFuntion
    void OnImageSaveSuccessed()
    {
        Debug.Log("Screen shot OnImageSaveSuccessed");

        GameObject gb = Instantiate(Resources.Load<GameObject>("Prefabs/SingleButtonWithTextDialog")) ;
        if (gb)
        {

            Debug.Log("Screen shot OnImageSaveSuccessed dialog");

            Text tx = gb.GetComponentInChildren<Text>();
            if (tx)
            {
                Debug.Log("Screen shot OnImageSaveSuccessed text");

                tx.text = "Image was saved to your Camera Roll!";
            }

        }
    }
    void OnImageSaveFailed()
    {
        Debug.Log("Screen shot OnImageSaveFailed");
        GameObject gb = Instantiate(Resources.Load<GameObject>("Prefabs/SingleButtonWithTextDialog"));

        if (gb)
        {
            Debug.Log("Screen shot OnImageSaveFailed dialog");
            Text tx = gb.GetComponentInChildren<Text>();
            if (tx)
            {
                Debug.Log("Screen shot OnImageSaveFailed text");
                tx.text = "Failed, Please enable photo access in Privacy Setting!";
            }

        }
    }
    #endregion
    void OnDestroy()
    {
        // The captured texture is destroyed with the pop-up, then the plugin's capture is cleared.
        Destroy(pic.texture);
        ScreenShotPlugin.Clear();
    }
}

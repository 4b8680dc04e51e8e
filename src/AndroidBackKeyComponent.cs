/*
 * Watches each frame for the Escape key, which is Unity's Android back button, and unless a dialog
 * is already open, instantiates a two-button dialog from Resources. The dialog asks about exiting
 * or starting over depending on isHomePage. Confirming quits on the home page or fades back to
 * HomeScene elsewhere, and either button clears the flag so a later press can open a new dialog.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Android back key component.
/// </summary>
public class AndroidBackKeyComponent : MonoBehaviour
{
    public bool isHomePage;
    /// <summary>
    /// Set when a dialog is created and cleared only by its ok or cancel callbacks, so further
    /// presses while it is open do nothing.
    /// </summary>
    bool _isDialogShowing;

    void Update()
    {
        
        if (!_isDialogShowing && Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("key escape clicked");
            GameObject dialogPrefab = Instantiate(Resources.Load<GameObject>("Prefabs/TwoButtonWithTextDialog"));
            if (dialogPrefab)
            {
                _isDialogShowing = true;

                Text textCpt = dialogPrefab.GetComponentInChildren<Text>();
                if (textCpt)
                {
                    Debug.Log("Screen shot OnImageSaveSuccessed text");
                    if (isHomePage)
                    {
                        textCpt.text = "Are you sure you want to exit this game?";
                    }
                    else
                    {
                        textCpt.text = "Are you sure you want to start over?";
                    }
                }

                DialogController dc = dialogPrefab.GetComponent<DialogController>();
                if (dc)
                {
                    Debug.Log("dc is not null");
                    dc.okClickAction = delegate() {
                        _isDialogShowing = false;
                        Debug.Log("okClickAction");
                        if (isHomePage)
                        {
                            Application.Quit();
                        }
                        else
                        {
                            SceneController.ChangeToSceneWithFade("HomeScene", new Color(1, 1, 1, 0.5f), 1f);
                        }
                    };

                    dc.cancelClickAction = delegate() {
                        Debug.Log("cancelClickAction");
                        _isDialogShowing = false;
                    };
                }
            }
        }
    }
}

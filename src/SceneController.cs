/*
 * Static helpers that switch scenes, either at once or behind a fading overlay loaded from
 * Resources as Prefabs/FadeMask.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class SceneController : MonoBehaviour {
    
    public SceneController()
    {

    }

    public static void ChangeToScene(string name)
    {
        
        SceneManager.LoadScene(name);
    }
  
    public static void ChangeToSceneWithFade(string name, Color fadeColor, float duration = 1f)
    {
        // If the prefab or its Image is missing, no scene is loaded at all.
        var goMask = Resources.Load("Prefabs/FadeMask") as GameObject;
        if (goMask)
        {
            GameObject maskInsance = GameObject.Instantiate<GameObject>(goMask);
            maskInsance.name = "_maskInstance";
            Image imgComponent = maskInsance.GetComponentInChildren<Image>();
            if (imgComponent == null)
                return;
            imgComponent.enabled = true;
            // Fades to 80% over half the duration, loads the scene, then fades out over it and goes.
            GameObject.DontDestroyOnLoad(maskInsance);
            // The fade-out lasts a fixed 0.5 s whatever duration is. For example, a duration of 2
            // gives a 1 s fade-in followed by a 0.5 s fade-out.
            imgComponent.DOFade(0.8f, duration*0.5f).OnComplete(delegate {
                SceneManager.LoadScene(name);
                imgComponent.DOFade(0f, 0.5f).OnComplete(delegate {
                    GameObject.Destroy(maskInsance);
                });
            });
        }
    }
}

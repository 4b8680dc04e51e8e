/*
 * Drives a food decoration screen: a category panel slides in from the left edge, choosing a
 * category slides a detail panel in beside it, and choosing a detail item flies a copy of it onto
 * the matching slot of the dish. Category and detail clicks arrive through ScrollViewController
 * and ScrollContentController events. The chosen index for each category goes into
 * GlobalDataManager before the fly starts, and that category's fly-done handler reads it back to
 * load the image from streaming assets. Lock icons mark items IAPManager reports locked, and Next
 * fades into an eating layer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

using UnityEngine.Events;
using System.IO;
using UnityEngine.UI;
using System;

public class DecorationController : MonoBehaviour
{
    public RectTransform categoryRoot;
    public RectTransform categoryDetailRoot;
    public Canvas canvas;
    public Sprite plateDefaultSprite;
    public GameObject iconLockPrefab;

    public RectTransform plate;
    public RectTransform plateFood;
    public RectTransform sauce;
    public RectTransform drink;
    public RectTransform sideDish;
    public RectTransform flyPlateParent;

    Transform _categoryScrollView;
    Transform _categoryDetailScrollView;

    /// <summary>
    /// Name of the category whose detail panel is open or sliding out; empty means none, and it is
    /// cleared only when the slide-out tween finishes.
    /// </summary>
    string _categorySelectedName = string.Empty;
    /// <summary>
    /// Detail content objects per category, created once from Resources and reused; the key is also
    /// the object's name, which DetailItemClicked uses as the category key.
    /// </summary>
    IDictionary<string, GameObject> _detailContentDic = new Dictionary<string, GameObject>();
    RectTransform _categoryDetailScrollViewContent;
    /// <summary>
    /// Keys here and in _targetPositionDic are side-dish, plate, sauce and drink; a detail content
    /// named otherwise has no entry and the lookup throws.
    /// </summary>
    IDictionary<string, UnityAction> _flyDoneCallbackDic = new Dictionary<string, UnityAction>();
    IDictionary<string, Vector2> _targetPositionDic = new Dictionary<string, Vector2>();

    ScrollRect _categoryDetailScrollRect;

    /// <summary>
    /// Canvas-local x of the screen's left edge, the reference for every horizontal slide.
    /// </summary>
    float _leftBorderXForUI;

    /// <summary>
    /// False while a flown item is in the air, so further detail clicks are ignored until it lands.
    /// </summary>
    private bool _isCanSelect = true;

	void Start ()
    {
        Vector2 XYForUI;
        // Screen point (0,0) is the bottom-left corner, so the x of its canvas-local point is the
        // left border; the conversion needs canvas.worldCamera for a camera-rendered canvas.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, new Vector2(0, 0), canvas.worldCamera, out XYForUI);
        _leftBorderXForUI = XYForUI.x;

        // Slides the category panel to half its width right of the border after a 0.5 s delay:
        // with the border at -540 and a 200-wide panel it ends at -440.
        categoryRoot.DOAnchorPosX(XYForUI.x + categoryRoot.rect.width * 0.5f, 0.5f).SetEase(Ease.InOutBack).SetDelay(0.5f);

        _categoryScrollView = categoryRoot.Find("Scroll View");
        _categoryScrollView.GetComponent<ScrollViewController>().clickedEvent.AddListener(CategorytemClicked);

        _categoryDetailScrollView = categoryDetailRoot.Find("Scroll View");
        _categoryDetailScrollRect = _categoryDetailScrollView.GetComponent<ScrollRect>();

        _flyDoneCallbackDic.Add("side-dish", SideDishFlyDone);
        _flyDoneCallbackDic.Add("plate", PlateFlyDone);
        _flyDoneCallbackDic.Add("sauce", SauceFlyDone);
        _flyDoneCallbackDic.Add("drink", DrinkFlyDone);

        _targetPositionDic.Add("side-dish", sideDish.anchoredPosition);
        // The plate target goes through CommonFunction.GetUIPosition, while the other three use
        // their own anchoredPosition directly.
        _targetPositionDic.Add("plate", CommonFunction.GetUIPosition(plate, plate));
        _targetPositionDic.Add("sauce", sauce.anchoredPosition);
        _targetPositionDic.Add("drink", drink.anchoredPosition);

        // Builds the main food image path from the food name with a literal 0 appended, so a food
        // named cake loads Decoration/cake0.png.
        StartCoroutine(LoadTextureForImage(FileUtil.streamingAssetPath + "Decoration/" + GlobalDataManager.getFoodName() + 0 + ".png", plateFood.GetComponent<Image>()));

        AudioManager.Instance.PlaySoundEffect("Sound/ingredients_fly_in", 1);
        // Every category starts at -1; the fly-done handlers read these back only after
        // DetailItemClicked has stored a real index.
        GlobalDataManager.SetData("side-dish", "-1");
        GlobalDataManager.SetData("sauce", "-1");
        GlobalDataManager.SetData("drink", "-1");
        GlobalDataManager.SetData("plate", "-1");
	}

    void CategorytemClicked(Transform scrollViewContent, Transform item)
    {
        Debug.Log("click:" + scrollViewContent.name + " " + item.name);
        AudioManager.Instance.PlaySoundEffect("Sound/category_selection_1", 1);
        var newSelectedName = item.name;

        // Three cases: nothing open slides the chosen detail in; the open category clicked again
        // slides it out after 0.1 s; another category swaps content and slides in again. Because
        // the name is cleared only when slide-out ends, a click during that slide takes one of the
        // later branches.
        if (_categorySelectedName.Length == 0)
        {
            ShowDetailContentIfExistOrInstanceIt(newSelectedName);
            _categorySelectedName = newSelectedName;
            DetailMoveIn();
        }
        else
        {
            if (_categorySelectedName.Equals(newSelectedName))
            {
                // Delayed through Invoke so DetailMoveIn can cancel it by name if a new selection
                // follows quickly.
                Invoke("DetailMoveOut", 0.1f);
            }
            else
            {
                HideCurrentDetail();
                ShowDetailContentIfExistOrInstanceIt(newSelectedName);
                _categorySelectedName = newSelectedName;
                DetailMoveIn();
            }
        }
    }

    void DetailItemClicked(Transform scrollViewCotent, Transform item)
    {
        if (!_isCanSelect)
        {
            return;
        }

        AudioManager.Instance.PlaySoundEffect("Sound/category_selection_1", 1);
        // Item names must be plain integer indices matching their child order, the same index
        // AddLockToDetail checks; int.Parse throws on anything else.
        int index = int.Parse(item.name);
        if (IAPManager.instance.isLocked(scrollViewCotent.name, index))
        {
            GameObject shopPrefab = Resources.Load("Prefabs/Shop") as GameObject;
            if (shopPrefab)
            {
                GameObject shopGameobject = GameObject.Instantiate(shopPrefab) as GameObject;
                shopGameobject.name = "Shop";
                ShopController shopController = shopGameobject.GetComponent<ShopController>();
                if (shopController)
                {
                    // Once the shop closes, lock icons are removed if the unlock-all purchase now
                    // holds.
                    shopController.shopDestoryCall = () => { CheckIfLockCanRemove(); };
                }
            }

            return;
        }

        Debug.Log("click:" + scrollViewCotent.name + " " + item.name);

        // The index is stored before the fly starts; the category's fly-done handler reads it back
        // on landing.
        GlobalDataManager.SetData(scrollViewCotent.name, item.name);

        GameObject go = GameObject.Instantiate(item.gameObject);
        RectTransform rt = go.transform as RectTransform;
        RectTransform parent = canvas.transform as RectTransform;
        // Plate copies fly under flyPlateParent; all others fly under the canvas root.
        if (scrollViewCotent.name.Equals("plate"))
        {
            parent = flyPlateParent;
        }
        rt.SetParent(parent);
        rt.localScale = item.localScale;
        // Centred anchors make anchoredPosition an offset from the parent's centre, matching the
        // position GetUIPosition computes in the parent's space.
        rt.anchorMax = new Vector2(0.5f, 0.5f);
        rt.anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 xyForUI = CommonFunction.GetUIPosition(item as RectTransform, parent);
        rt.anchoredPosition = xyForUI;

        if (go)
        {
            // For the sauce category, for example, the copy flies to the stored sauce position and
            // SauceFlyDone runs when it lands.
            FlyObjectAndDestroyWhenDone(rt, _targetPositionDic[scrollViewCotent.name], GetCallBackByName(scrollViewCotent.name));
        }
    }

    GameObject ShowDetailContentIfExistOrInstanceIt(string name)
    {
        GameObject content;
        if (_detailContentDic.ContainsKey(name))
        {
            content = _detailContentDic[name];
        }
        else
        {
            // First use of a category: the prefab is loaded by name and cached. It must be in the
            // dictionary before AddLockToDetail, which reads it from there.
            content = Instantiate(Resources.Load("Prefabs/Decoration/" + name)) as GameObject;
            _detailContentDic.Add(name, content);
            content.name = name;
            // 添加锁的组件
            AddLockToDetail(name);

            var scrollContentController = content.GetComponent<ScrollContentController>();
            if (scrollContentController != null)
            {
                scrollContentController.clickedEvent.AddListener(DetailItemClicked);
            }
                
        }

        if (content && _categoryDetailScrollView)
        {
            // 显示当前物体的item
            content.transform.SetParent(_categoryDetailScrollView);
            content.transform.localScale = new Vector3(1, 1, 1);
            (content.transform as RectTransform).anchoredPosition = new Vector2(0, 0);
            content.SetActive(true);
            _categoryDetailScrollView.GetComponent<ScrollRect>().content = content.transform as RectTransform;
        }

        _categoryDetailScrollViewContent = content.transform as RectTransform;
        // Lock icons are searched only among active objects, so this runs after the content is
        // activated to reach its locks too.
        CheckIfLockCanRemove();

        return content;
    }

    void AddLockToDetail(string name)
    {
        if (iconLockPrefab)
        {
            GameObject contentGameObject = _detailContentDic[name];
            if (contentGameObject)
            {
                Transform contentTransform = contentGameObject.transform;
                // Child index i is the item index, so a locked item at position 3 gets a lock icon
                // child centred on it.
                for (int i = 0, len = contentTransform.childCount; i < len; i++) 
                {
                    if (IAPManager.instance.isLocked(name, i))
                    {
                        GameObject lockGameObject = Instantiate(iconLockPrefab);
                        // This tag is what CheckIfLockCanRemove searches for.
                        lockGameObject.tag = "DecLock";
                        Transform childTransform = contentTransform.GetChild(i);
                        RectTransform lockRectTransform = lockGameObject.transform as RectTransform;
                        lockRectTransform.SetParent(childTransform);
                        lockRectTransform.anchoredPosition = Vector2.zero;
                        lockRectTransform.localScale = Vector3.one;
                    }
                }
            }
        }
    }

    void CheckIfLockCanRemove()
    {
        if (IAPManager.instance.isIAPUnlock(IAPManager.iapIDUnlockDecorations))
        {
            // FindGameObjectsWithTag returns only active objects; locks in hidden detail contents
            // stay until that content is shown and this runs again.
            GameObject[] allLocks = GameObject.FindGameObjectsWithTag("DecLock");
            for (int i = allLocks.Length - 1; i >= 0; i--) {
                Destroy(allLocks[i]);
            }
        }
    }

    void DetailMoveIn()
    {
        // Cancels a pending slide-out from a repeated click so it cannot close the panel just
        // opened.
        CancelInvoke("DetailMoveOut");

        UnActiveSlibingExcept(_categorySelectedName);
        // Starts the scroll at 0.75, then after the panel arrives tweens the content to y 0,
        // giving a scroll-in effect before the items wobble.
        _categoryDetailScrollRect.verticalNormalizedPosition = 0.75f;

        // Places the detail panel just right of the category panel: border -540, category width
        // 200 and detail width 300 give -540 + 200 + 150 = -190.
        var distance = _leftBorderXForUI + categoryRoot.rect.width + categoryDetailRoot.rect.width * 0.5f;
        // Kills running slides so an in and an out tween never fight over the same x.
        categoryDetailRoot.DOKill();
        Sequence sequence = DOTween.Sequence();
        sequence.Append(categoryDetailRoot.DOAnchorPosX(distance, 0.25f)).Append(_categoryDetailScrollViewContent.DOAnchorPosY(0, 0.5f)).OnComplete(() =>
        {
            _categoryDetailScrollViewContent.GetComponent<ScrollContentController>().JettyAllItems();
        });
    }

    void HideCurrentDetail()
    {
        if (_categorySelectedName.Length > 0 && _detailContentDic.ContainsKey(_categorySelectedName))
        {
            _detailContentDic[_categorySelectedName].SetActive(false);
        }
    }

    void DetailMoveOut()
    {
        CancelInvoke("DetailMoveOut");

        // Half a panel width left of the border: border -540 and width 300 give -690, fully off
        // screen for a centred pivot.
        var distance = _leftBorderXForUI - categoryDetailRoot.rect.width * 0.5f;
        categoryDetailRoot.DOKill();

        Sequence sequence = DOTween.Sequence();
        sequence.Append(categoryDetailRoot.DOAnchorPosX(distance, 0.25f)).OnComplete(() =>
        {
            // Only now is the selection cleared, so the next click counts as a fresh open.
            _categorySelectedName = string.Empty;
        });
    }

    void UnActiveSlibingExcept(string activeName)
    {
        foreach (var item in _detailContentDic.Keys)
        {
            // Keeps only the active category's content visible.
            _detailContentDic[item].SetActive(item.Equals(activeName));
        }
    }

    void FlyObjectAndDestroyWhenDone(RectTransform objTransform, Vector2 targetPos, UnityAction callBack)
    {
        _isCanSelect = false;
        // The copy first hops 10 right and 30 up over 0.2 s, then takes 0.5 s to the target: from
        // (100, -50) it passes (110, -20).
        float anchoredPostionX = objTransform.anchoredPosition.x + 10;
        float anchoredPostionY = objTransform.anchoredPosition.y + 30;

        Sequence sequence = DOTween.Sequence();
        sequence.Append(objTransform.DOAnchorPos(new Vector2(anchoredPostionX, anchoredPostionY), 0.2f)).Append(objTransform.DOAnchorPos(targetPos, 0.5f)).OnComplete(() =>
        {
            AudioManager.Instance.PlaySoundEffect("Sound/draw_success", 1);
            Destroy(objTransform.gameObject);
            // Selection is re-enabled before the callback, which starts the image load for the
            // slot.
            _isCanSelect = true;
            callBack.Invoke();

            ShowParticle(objTransform.transform.position);
        });
    }

    void SideDishFlyDone()
    {
        // Reads the index stored by DetailItemClicked; the slot is shown only once its image has
        // loaded.
        string indexString = GlobalDataManager.GetData("side-dish", "0");
        Debug.Log("SideDishClicked:" + indexString);

        Action callBack = () =>
        {
            sideDish.gameObject.SetActive(true);
        };
        StartCoroutine(LoadTextureForImage(FileUtil.streamingAssetPath + GetSourcePath("side-dish", int.Parse(indexString)), sideDish.Find("content").GetComponent<Image>(), callBack));
    }

    void PlateFlyDone()
    {
        string indexString = GlobalDataManager.GetData("plate", "0");
        Debug.Log("SiPlateFlyDonedeDishClicked:" + indexString);

        // The plate's content child shows the new plate as a pop from 0.75 to full scale over 0.3
        // s, then hands its sprite to the plate image and hides again.
        Transform plateScaleContentTr = plate.Find("content");
        RectTransform plateScaleContentRectTr = plateScaleContentTr as RectTransform;
        Action callBack = () =>
        {
            plateScaleContentTr.gameObject.SetActive(true);
            plateScaleContentRectTr.localScale = new Vector3(0.75f, 0.75f, 1);
            plateScaleContentRectTr.DOScale(new Vector3(1, 1, 1), 0.3f).OnComplete(() =>
            {
                plate.GetComponent<Image>().sprite = plateScaleContentRectTr.GetComponent<Image>().sprite;
                plateScaleContentTr.gameObject.SetActive(false);
            });
        };
        StartCoroutine(LoadTextureForImage(FileUtil.streamingAssetPath + GetSourcePath("plate", int.Parse(indexString)), plateScaleContentRectTr.GetComponent<Image>(), callBack));
    }

    void SauceFlyDone()
    {
        string indexString = GlobalDataManager.GetData("sauce", "0");
        Debug.Log("SauceFlyDone:" + indexString);

        Action callBack = () =>
        {
            sauce.gameObject.SetActive(true);
        };
        StartCoroutine(LoadTextureForImage(FileUtil.streamingAssetPath + GetSourcePath("sauce", int.Parse(indexString)), sauce.Find("content").GetComponent<Image>(), callBack));
    }

    void DrinkFlyDone()
    {
        string indexString = GlobalDataManager.GetData("drink", "0");
        Debug.Log("DrinkFlyDone:" + indexString);

        Action callBack = () =>
        {
            drink.gameObject.SetActive(true);
        };
        StartCoroutine(LoadTextureForImage(FileUtil.streamingAssetPath + GetSourcePath("drink", int.Parse(indexString)), drink.Find("content").GetComponent<Image>(), callBack));
    }

    UnityAction GetCallBackByName(string name)
    {
        return _flyDoneCallbackDic[name];
    }

    string GetSourcePath(string categoryName, int index)
    {
        // Category sauce with index 2 gives Decoration/sauce/sauce2.png, since {0} is used both as
        // folder and as file prefix.
        return string.Format("Decoration/{0}/{0}{1}", categoryName, index) + ".png";
    }

    public void ResetClicked()
    {
        AudioManager.Instance.PlaySoundEffect("Sound/reset", 1);
        GameObject prefab = Resources.Load<GameObject>("Prefabs/ResetDialog");
        GameObject gameObject = Instantiate(prefab);
        if (gameObject == null)
        {
            return;
        }

        gameObject.GetComponentInChildren<Canvas>().worldCamera = Camera.main;

        DialogController dialogController = gameObject.GetComponent<DialogController>();
        if (dialogController == null)
        {
            return;
        }

        // Reset runs only when the dialog's OK is pressed.
        dialogController.okClickAction = new UnityAction(this.Reset);
    }

    /// <summary>
    /// Returns the dish to its starting look: plate index and data back to 0, the default plate
    /// sprite, and the other three slots hidden.
    /// </summary>
    public void Reset()
    {
        GlobalDataManager.plateIndex = 0;
        GlobalDataManager.SetData("plate", "0");
        sauce.gameObject.SetActive(false);
        drink.gameObject.SetActive(false);
        sideDish.gameObject.SetActive(false);

        plate.GetComponent<Image>().sprite = plateDefaultSprite;
    }

    void AddEatLayer()
    {
        GameObject eatPrefab = Resources.Load("Prefabs/EatLayer") as GameObject;
        if (eatPrefab)
        {
            GameObject eatLayer = Instantiate(eatPrefab);
            Transform eatGameLayerTr = eatLayer.transform.GetChild(0);
            // Scales the eat layer's first child to a hundred times this canvas's scale.
            eatGameLayerTr.localScale = canvas.transform.localScale * 100;
            Debug.Log("eatGameLayerTr.localScale:" + eatGameLayerTr.localScale);
            EatUIController eatUIController = eatLayer.GetComponentInChildren<EatUIController>();
            if (eatUIController)
            {
                // Back from the eat layer destroys it and shows this decoration canvas again.
                eatUIController.backClickedAction = () =>
                {
                    Destroy(eatLayer);
                    canvas.gameObject.SetActive(true);
                };
            }

            Canvas eatCanvas = eatLayer.GetComponentInChildren<Canvas>();
            if (eatCanvas)
            {
                eatCanvas.worldCamera = Camera.main;
            }
        }

        // Hidden after the eat layer is created, while the fade mask still covers the screen.
        canvas.gameObject.SetActive(false);
    }

    public void NextClicked()
    {
        AudioManager.Instance.PlaySoundEffect(GlobalDataManager.generalButtonEffectPath, 1);
        GameObject fadeMask = Resources.Load("Prefabs/FadeMask") as GameObject;
        if (fadeMask)
        {
            GameObject maskObjInstance = GameObject.Instantiate(fadeMask) as GameObject;
            maskObjInstance.name = "_maskInstance";
            Image imgComponent = maskObjInstance.GetComponentInChildren<Image>();
            imgComponent.enabled = true;

            if (imgComponent == null)
            {
                return;
            }
            // Fades the mask to opaque in 0.5 s, swaps in the eat layer while covered, then fades
            // out over 2.5 s and removes the mask.
            imgComponent.DOFade(1, 0.5f).OnComplete(() =>
            {
                AddEatLayer();
                imgComponent.DOFade(0, 2.5f).OnComplete(() =>
                {
                    Destroy(maskObjInstance);
                });
            });
        }
    }

    //播放粒子特效
    public ParticleSystem par;
    private void ShowParticle(Vector3 worldPosition)
    {
        // Stopping first makes each landing restart the effect at the new position rather than
        // continue the old one.
        par.Stop();
        par.transform.position = worldPosition;
        par.Play();
    }

    IEnumerator LoadTextureForImage(string url, Image img, Action callBack = null)
    {
        WWW www = new WWW(url);

        // Yielding the WWW suspends the coroutine until the download finishes.
        yield return www;
        if (www.isDone)
        {
            Texture2D t = www.textureNonReadable;
            // The sprite covers the whole texture with its pivot at the centre.
            img.sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.one * 0.5f);
            img.sprite.name = "name";
        }

        // The callback runs after the sprite assignment, so slots become visible already showing
        // their new image.
        if (callBack != null)
        {
            callBack();
        }

        www.Dispose();
    }
}

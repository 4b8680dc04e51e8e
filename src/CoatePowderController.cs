/*
 * Runs the powder-coating step. It spawns the food prefab, slides the left plate of raw pieces to
 * the left screen edge and the right plate to the right edge, then wires each CoateFood. Each
 * piece that finishes coating is reparented to the right plate, stacked and counted. After the
 * last one lands, the plates move, the pieces take their places from a layout prefab, a step-done
 * animation plays, and the FryFood scene loads.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Image = UnityEngine.UI.Image;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoatePowderController : MonoBehaviour {
    [SerializeField]
    private GameObject foodPrefabInstance;
    [SerializeField]
    private Transform leftPlateTr;
    [SerializeField]
    private Transform rightPlateTr;

    IList<Transform> _coatedFoodList = new List<Transform>();

    int _doneCount;

    int _needCount;

    bool _isAllDone;

    static UnityAction<Transform> ce;

	// Use this for initialization
	void Start () {
        string path = GlobalDataManager.getFoodBeforeCoatePrefabPath();
        foodPrefabInstance = (GameObject)Instantiate(Resources.Load(path));
        foodPrefabInstance.SetActive(true);
        foodPrefabInstance.transform.SetParent(transform);
        foodPrefabInstance.transform.localScale = Vector3.one;

        // Both plates are found as children named "leftPlate" and "rightPlate" inside the spawned
        // prefab.
        leftPlateTr = foodPrefabInstance.transform.FindChild("leftPlate");
        rightPlateTr = foodPrefabInstance.transform.FindChild("rightPlate");

        if (foodPrefabInstance) {
            // MoveIn runs after a 0.5-second delay.
            Invoke("MoveIn", 0.5f);
        }
	}

    /// <summary>
    /// 手指提示
    /// </summary>
    void ShowFingerTip() {
        FingerController.ShowFingerCurve(transform, leftPlateTr.position, rightPlateTr.position, 1.3f, 10000, 4f);
    }

    void MoveIn() {
        AudioManager.Instance.PlaySoundEffect("Sound/ingredients_fly_in", 1);

        // ScreenToWorldPoint at pixel 0 gives the left screen edge, so the plate stops with its
        // left edge on it, e.g. edge -5 and plate width 2 at scale 1 give target x -4.
        var halfLeftPlateWidth = leftPlateTr.GetComponent<SpriteRenderer>().sprite.bounds.size.x * 0.5f * transform.localScale.x;
        float targetX = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x + halfLeftPlateWidth;
        leftPlateTr.DOMove(new Vector3(targetX, leftPlateTr.position.y, leftPlateTr.position.z), 1).SetEase(Ease.InOutBack).OnComplete(() => {
            // Pieces are initialised only after the plate has settled, so each one's startPosition
            // is its final world position.
            foreach (Transform tf in leftPlateTr) {
                CoateFood food = tf.GetComponent<CoateFood>();

                food.Init();
                food.handleDoneCall.AddListener(FoodCoateDone);

                food.arriveAtDipPlate.AddListener((tr) => {
                    FingerController.Stop();    
                });
            }

            // The count is read here, before FoodCoateDone reparents pieces away from the left
            // plate.
            _needCount = leftPlateTr.childCount;

            ShowFingerTip();
        });

        var halfRightPlateWidth = rightPlateTr.GetComponent <SpriteRenderer>().sprite.bounds.size.x * 0.5f * transform.localScale.x;
        // Uses the right screen edge (pixel x Screen.width), minus half the plate width.
        float targetX2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - halfRightPlateWidth;
        rightPlateTr.DOMove(new Vector3(targetX2, rightPlateTr.position.y, rightPlateTr.position.z), 1).SetEase(Ease.InOutBack);
    }
    /// <summary>
    /// 某食材抹粉完成
    /// </summary>
    void FoodCoateDone(Transform tr) {

        AudioManager.Instance.PlaySoundEffect("Sound/draw_success", 1);

        // Touch is disabled before the piece flies to the right plate, so it can no longer be
        // dragged.
        tr.GetComponent<CoateFood>().DisableTouch();

        tr.parent = rightPlateTr;

        _coatedFoodList.Add(tr);

        Transform topRefObj = GameObject.Find("foodReadyTop").transform;
        // Pieces stack down from "foodReadyTop" by 3.4/_needCount per finished piece, e.g. with 4
        // pieces at offsets 0, 0.85, 1.7 and 2.55; x is shifted left by half the collider width.
        Vector3 arriveLeftTopMorePos = new Vector3(topRefObj.position.x - tr.GetComponent<CoateFood>().selfCollider2d.bounds.size.x * 0.5f, topRefObj.position.y - 3.4f / _needCount * _doneCount, transform.position.z);
        tr.DOMove(arriveLeftTopMorePos, 0.5f).OnComplete(() => {
			// Each arrival checks for completion, so the first arrival after the last piece is done
			// moves the plates, once.
			MoveFoodToCenterWhenDone ();
        });

        // The count goes up after the slot is computed, so slots start at 0. It is already counted
        // when this piece's 0.5 s move completes and checks for completion.
        _doneCount++;

        ShowDipDoneParticle(tr.position);
    }

    void MoveFoodToCenterWhenDone() {
        Debug.Log("MoveFoodToCenterWhenDone, done:" + _doneCount + " needCount:" + _needCount);

        // `_isAllDone` keeps later arrivals from repeating the finish sequence.
        if (_doneCount >= _needCount && !_isAllDone) {
            _isAllDone = true;
            MoveLeftPlateOut ();
            MoveRightPlateCenter ();

            var finishFile = GameObject.Instantiate (Resources.Load ("Prefabs/FoodAfterCoate/" + GlobalDataManager.getFoodName() + "PlateEnd")) as GameObject;
            if (finishFile) {
                for (int i = 0; i < _coatedFoodList.Count; i++) {
                    // Layout children are named "0", "1", … by list index, and a piece with no
                    // matching child is left where it is.
                    Transform positionRef = finishFile.transform.Find (string.Empty + i);
                    if (positionRef) {
                        Sequence sequence = DOTween.Sequence ();
                        // The local move is relative to the right plate, and each later piece
                        // takes 0.2 s longer, e.g. index 2 takes 0.9 s.
                        sequence
                            .Append (_coatedFoodList [i].DOLocalMove (positionRef.localPosition, 0.5f + i * 0.2f))
                            .Append (_coatedFoodList [i].DOScale (new Vector3 (1.2f, 1.2f, 1.0f), 0.3f))
                            .Append (_coatedFoodList [i].DOScale (new Vector3 (1, 1, 1), 0.3f));
                        // Only the last index's sequence starts the step-done animation, and only
                        // if a layout child exists for that index.
                        if(i == _coatedFoodList.Count - 1){
                            sequence.OnComplete (()=>{
                                ShowStepDoneAnimation ();
                            });
                        }
                    }
                }
            }
			// The layout prefab is used only as a source of positions and is hidden afterwards.
			finishFile.SetActive (false);
        }
    }

    void MoveLeftPlateOut() {
        leftPlateTr.DOMoveX(-7.5f, 0.5f);
    }

    void MoveRightPlateCenter() {
        rightPlateTr.DOMoveX(0f, 0.5f);
    }

	void ShowDipDoneParticle(Vector3 worldPosition){
		var doneParticle = (GameObject)GameObject.Instantiate (Resources.Load ("Prefabs/doneParticle"));
		if (doneParticle) {
			doneParticle.transform.SetParent (transform.parent);
			doneParticle.transform.position = worldPosition;

			// The particle object is destroyed after startLifetime plus duration seconds.
			Destroy (doneParticle, doneParticle.GetComponent<ParticleSystem>().startLifetime + doneParticle.GetComponent<ParticleSystem>().duration);
		}
	}

    void ShowStepDoneAnimation()
    {

        AudioManager.Instance.PlaySoundEffect("Sound/cheer_star", 1);

       GameObject stepfinishPerfab = (GameObject)Instantiate(Resources.Load ("Prefabs/StepDoneAnimation"));
        if (stepfinishPerfab) {
            stepfinishPerfab.GetComponent<FrameAnimation>().Play ();
            stepfinishPerfab.GetComponent<FrameAnimation>().animationDone.AddListener(()=>{
                // Waits one second after the frame animation finishes, then loads FryFood.
                Invoke ("GoToNext", 1f);
            });
        }
    }

    void GoToNext()
    {
        SceneController.ChangeToSceneWithFade ("FryFood", Color.white);
    }

    public void GoToMenu()
    {
        // Returns to the menu with a half-transparent white fade.
        SceneController.ChangeToSceneWithFade ("ChooseScene", new Color(1f, 1f, 1f, 0.5f));
    }

    void AllDone(){

    }
}

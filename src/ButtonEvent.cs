/*
 * Handles the title screen's button clicks, matching each click by the clicked object's name.
 * Start hides the shop button when the scene loads. The play button runs one tween sequence. Its
 * last callback slides the shop and more buttons off screen and, when the shop button's slide
 * ends, fades to the choose scene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class ButtonEvent : MonoBehaviour {

	private string shopButtonName = "ShopButton";

	private string moreButtonName = "MoreButton";


	private void Start(){
		var obj = GameObject.Find (shopButtonName);
		if (obj != null) {
			obj.SetActive (false);
		}
	}
	private void OnRemoveAdLoading(){
		
	}

	/// <summary>
	/// Each button passes itself in, so the match is by GameObject name; a name that matches no
	/// branch does nothing.
	/// </summary>
	public void OnClicked(GameObject buttonObject){
		Debug.Log ("On cliced:"+buttonObject.name);
		if (shopButtonName == buttonObject.name) {
			GameObject shopPrefab = (GameObject)Resources.Load ("Prefabs/Shop");
			if (shopPrefab) {
				GameObject objShop = Instantiate(shopPrefab);
				objShop.name = "Shop";
			}
				
		} 
		else if ("PlayButton" == buttonObject.name) {
			AudioManager.Instance.PlaySoundEffect ("Sound/play button_jump");
			var playTranform = buttonObject.transform;
			// The button jumps for 1s, then spins 720 degrees and shrinks to zero over the same
			// 1s, so the side buttons start sliding about 2s after the click.
			var seq = DOTween.Sequence ();
			seq.Append (playTranform.DOLocalJump (playTranform.localPosition, 20f, 2, 1f))
				.AppendCallback(() => {
					AudioManager.Instance.PlaySoundEffect ("Sound/play button_spin magnify");
				})
				.Append (playTranform.DORotate (new Vector3 (0f, 0f, 720f), 1f, RotateMode.LocalAxisAdd))
				.Join (playTranform.DOScale (new Vector3 (0f, 0f), 1f))
					.AppendCallback(() => {
						AudioManager.Instance.PlaySoundEffect ("Sound/ingredients_out");
					})
					.AppendCallback (() => {
					var shopButtonTr = playTranform.parent.Find (shopButtonName);
					if (shopButtonTr) {
						// The scene change runs only in this tween's completion, so it happens
						// only when the parent has a child with the shop button's name.
						shopButtonTr.DOLocalMoveX (-700f, 0.6f).SetEase (Ease.InBack).OnComplete(() => {

							SceneController.ChangeToSceneWithFade("ChooseScene",new Color(1f,1f,1f,0.5f),1f);
						});
					}

					var moreButtonTr = playTranform.parent.Find (moreButtonName);
					if (moreButtonTr) {
						moreButtonTr.DOLocalMoveX (700f, 0.6f).SetEase (Ease.InBack); 
					}

				});
			                                 
		}
	}

	public void OnMoreClicked(){
		MoreGameManagerScript manageScript = new MoreGameManagerScript ();
		manageScript.show (2);
	}
}

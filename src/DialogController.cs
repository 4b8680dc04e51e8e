/*
 * Popup dialog: it plays an open sound on Start. Ok or Cancel plays a close sound, shrinks the
 * content to zero over 0.5 s, then runs the matching optional action and destroys the root.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class DialogController : MonoBehaviour {

	public GameObject root;
	public RectTransform contentNode;

	public UnityAction  okClickAction;
	public UnityAction   cancelClickAction;

	// Use this for initialization
	void Start () {		
		AudioManager.Instance.PlaySoundEffect("Sound/pop_up_open");
	}

	public void Cancel(){
		AudioManager.Instance.PlaySoundEffect("Sound/pop_up_close");
		// Killing the running tween also drops its completion, so pressing Ok and then Cancel runs
		// only the cancel action.
		contentNode.DOKill();
		contentNode.DOScale(new Vector3(0,0,0),0.5f).SetEase(Ease.InBack).OnComplete(()=>{
			if(cancelClickAction!=null){
				cancelClickAction();
			}
			Destroy(root);
		});
	}
	

	public void Ok()
	{
		AudioManager.Instance.PlaySoundEffect("Sound/pop_up_close");
		contentNode.DOKill();
		contentNode.DOScale(new Vector3(0,0,0),0.5f).SetEase(Ease.InBack).OnComplete(()=>{
			if(okClickAction!=null){
				okClickAction();
			}
			Destroy(root);
		});
	}

}

/*
 * Shows a loading overlay while nextScene loads. After delay the group fades in, waits a fixed 5s
 * and loads the scene asynchronously. Then it unloads unused assets, fades out and destroys
 * itself, raising its start, loading and end events along the way.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SceneLoading : MonoBehaviour {

	public CanvasGroup group;
	public float delay = .0f;
	public string nextScene;
	public event System.Action OnLoadStart;
	public float tweenTime = .5f;
	public event System.Action OnLoading;
	public event System.Action OnLoadEnd;
	private AsyncOperation m_ao;

	// Use this for initialization
	void Awake () {
		// Kept through the scene load, so the coroutine can fade out in the new scene.
		DontDestroyOnLoad(gameObject);
	}

	IEnumerator Start () {

		group.alpha = 0f;
		yield return new WaitForSeconds(delay);
		if(IAPManager.instance.isIAPUnlock(IAPManager.iapIDNOAds))
		{
			PluginManager.Instance.IsAdRemovedByIAP = true;
		}
		AudioManager.Instance.PlaySoundEffect("Sound/loading");
		if (OnLoadStart != null) OnLoadStart();
		yield return group.DOFade(1f, tweenTime).WaitForCompletion();
		yield return new WaitForSeconds(5);
		if (OnLoading != null) OnLoading();
		m_ao = SceneManager.LoadSceneAsync(nextScene);
		// Checked once per frame; Update logs the progress while m_ao is set.
		while(!m_ao.isDone){
			yield return 0;
		}
		m_ao = null;
		Resources.UnloadUnusedAssets(); 
		yield return group.DOFade(0f, tweenTime).SetDelay(0.2f).WaitForCompletion();
		if (OnLoadEnd != null) OnLoadEnd();
		Destroy(gameObject);
	}


	void Update(){
		if (m_ao != null) {
			Debug.Log("loading progress:"+m_ao.progress);
		}
	}
}

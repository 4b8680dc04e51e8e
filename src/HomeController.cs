/*
 * Starts the home screen in a coroutine with staggered setup. After 0.1s the background music
 * plays, and 0.6s later the home module is entered; only then does the more-games button get its
 * click handler.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class HomeController : MonoBehaviour {

	public AudioClip bgMusic;
	public Button moreGameButton;
	public static bool firstIn = true;

	IEnumerator Start(){

		if (firstIn) {
			// Applies the saved volume, 1 by default, while firstIn is set.
			AudioListener.volume = PlayerPrefs.GetInt("audio",1);
		}

		yield return new WaitForSeconds (.1f);
		AudioManager.Instance.PlayBgMusic (bgMusic);

		yield return new WaitForSeconds (.6f);

        ModuleManager.Instance.EnterModule("test0.0_home", true);

		moreGameButton.onClick.AddListener(clickedMoreGameButton);

	}


	private void clickedMoreGameButton()
	{
		MoreGameManagerScript manageScript = new MoreGameManagerScript ();
		manageScript.show (2);
	}

	private void OnDestory(){

	}
}

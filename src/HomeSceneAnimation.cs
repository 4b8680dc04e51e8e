/*
 * Animates the home screen's entrance. Three food items fly in along Catmull-Rom paths while they
 * scale up, then the logo trigger fires, and from 6s on a food item hops every 5s. Each food's
 * transform and path points come from a serialized ActionParams.
 */
using UnityEngine;
using DG.Tweening;

public class HomeSceneAnimation : MonoBehaviour {
	[System.Serializable]
	public class ActionParams{
		[SerializeField]
		public Transform t;
		[SerializeField]
		public Vector3[] pts;
	}
	public ActionParams food0;
	public ActionParams food1;
	public ActionParams food2;
	// Use this for initialization
	void Start () {
		// The order is food0, food2 and food1 at 0.5s steps, then the logo at 2s.
		Invoke ("Food0Action", 0.5f);
		Invoke ("Food2Action", 1.0f);
		Invoke ("Food1Action", 1.5f);
		Invoke ("LogoAction", 2.0f);

		Invoke ("FoodRandomJump", 6f);

		// In the editor, all saved preferences are wiped each time the home scene starts.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			PlayerPrefs.DeleteAll ();
		}

	}

	private void Food2Action(){
	
		scaleAndBezierAction (food2.t, food2.pts, 1f);
		AudioManager.Instance.PlaySoundEffect ("Sound/ingredients_fly_in");
	}

	private void Food0Action(){
		AudioManager.Instance.volume = 1;
		scaleAndBezierAction (food0.t, food0.pts, 1f);
		AudioManager.Instance.PlaySoundEffect ("Sound/ingredients_fly_in");
	}

	private void Food1Action(){
		scaleAndBezierAction (food1.t, food1.pts, 1f);
		AudioManager.Instance.PlaySoundEffect ("Sound/ingredients_fly_in");
	}

	private void LogoAction(){
		GameObject obj = GameObject.Find ("logo");
		if (obj) {
			Animator animator = obj.GetComponent<Animator> ();
			animator.SetTrigger ("LogoIn");
			AudioManager.Instance.PlaySoundEffect ("Sound/ingredients_fly_in");
		}
	}

	private void scaleAndBezierAction(Transform t, Vector3[] pts, float duration){
		t.gameObject.SetActive (true);
		var seq = DOTween.Sequence ();

		seq.Append (t.DOPath(pts, duration, PathType.CatmullRom, PathMode.Sidescroller2D, 5, Color.green))
		   .Join(t.DOScale (1, duration));
	}

	private void FoodRandomJump(){
		// Integer Random.Range leaves out the upper bound, so only food0 or food1 is picked; the
		// repeat stops if that child isn't found.
		int nextIndex = Random.Range (0, 2);
		Transform t = transform.FindChild ("food" + nextIndex);
		if (t) {
			t.DOJump (t.transform.position, 0.15f, 2, 1);
			Invoke ("FoodRandomJump", 5f);
		}
	}
}

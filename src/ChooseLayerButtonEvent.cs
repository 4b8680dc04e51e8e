/*
 * Receives button clicks together with the button object and logs its name.
 */
using UnityEngine;

public class ChooseLayerButtonEvent : MonoBehaviour {

	public void OnClicked (GameObject buttonObject) {
		Debug.Log ("On cliced:"+buttonObject.name);
		if ("shopButtonName" == buttonObject.name) {
		} else
			if ("PlayButton" == buttonObject.name) {
		}	
	}
}

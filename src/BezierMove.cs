using UnityEngine;
using DG.Tweening;

public class BezierMove : MonoBehaviour {
	public Vector3 controlPt;
	public Vector3 endPt;
	// Use this for initialization
	void Start () {
		// DOPath starts from the current position, so these two points with it give a three-point
		// curve.
		Vector3[] path = new Vector3[2]{controlPt, endPt};

		transform.DOPath(path, 3, PathType.CatmullRom, PathMode.Sidescroller2D, 5, Color.green);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

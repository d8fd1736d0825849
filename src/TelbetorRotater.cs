using UnityEngine;

public class TelbetorRotater : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
		// Cancelling here stops re-enabling from adding a second swing chain. The swing goes
		// between -45° and 45°, one second per leg.
		LeanTween.cancel (gameObject);
		RotateRight ();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void RotateRight() {
		LeanTween.rotateZ(gameObject, 
			-45.0f, 1f).setEase(LeanTweenType.easeInCubic).setOnComplete (RotateLeft);
	}
	
	void RotateLeft() {
		LeanTween.rotateZ(gameObject, 
			45.0f, 1f).setEase(LeanTweenType.easeInCubic).setOnComplete (RotateRight);
	}
}

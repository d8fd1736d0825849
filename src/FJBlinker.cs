/*
 * Two endless tween loops run from OnEnable: alpha swings between m_max and m_min every m_speed
 * seconds, and optionally local y bobs up to 0.2 in 0.5 s and back down to 0 in 1 s.
 */
using UnityEngine;

public class FJBlinker : MonoBehaviour {

	public float m_min;
	public float m_speed = 0.2f;
	public float m_max = 1;
	public bool m_moveEnabled = true;

	
	// Use this for initialization
	void OnEnable () {
		AlphaShow ();

		if(m_moveEnabled) {
			MoveUp();
		}
	}
	
	void OnDisable () {
		// Cancelling here breaks both completion chains, which would otherwise keep restarting
		// each other.
		LeanTween.cancel (gameObject);
	}
	
	void AlphaShow() {
		LeanTween.alpha (gameObject, m_max, m_speed).setOnComplete(AlphaHide);
	}
	
	void AlphaHide() {
		LeanTween.alpha (gameObject, m_min, m_speed).setOnComplete(AlphaShow);
	}
	
	void MoveUp() {
		LeanTween.moveLocalY (gameObject, 0.2f, 0.5f).setOnComplete(MoveDown);
	}
	
	void MoveDown() {
		LeanTween.moveLocalY (gameObject, 0.0f, 1f).setOnComplete(MoveUp);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

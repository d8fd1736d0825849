/*
 * Bobs local y by 0.1 each 0.5 s with easeOutQuad, alternating Move and MoveBack; isLeft chooses
 * the first direction.
 */
using UnityEngine;

public class FJVerticaler : MonoBehaviour {

	private Vector3 m_initialPosition;
    private int dance;

    public bool isLeft = true;

    // Use this for initialization
    void Awake () {
		m_initialPosition = transform.localPosition;
	}
	
	void OnEnable () {

		// Moves are relative to the current y, so restoring the Awake position on each enable
		// keeps drift from building up.
		transform.localPosition = m_initialPosition;
		LeanTween.cancel (gameObject);

        if (isLeft)
        {
            Move();
        }
        else
        {
            MoveBack();
        }
    }
	
	void Move() {
	    LeanTween.moveLocalY (gameObject, 
			transform.localPosition.y - 0.1f, 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(MoveBack);

        // dance counts Move calls, so the sprite flips horizontally on every second downward move.
        dance++;
        if(dance >= 2)
        {
            transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, 1);
            dance = 0;
        }
    }
	
	void MoveBack() {
	    LeanTween.moveLocalY (gameObject, 
			transform.localPosition.y + 0.1f, 0.5f).setEase(LeanTweenType.easeOutQuad).setOnComplete(Move);
	}

	// Update is called once per frame
	void Update () {
	
	}
}

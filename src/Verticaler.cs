using UnityEngine;

// Verticaler
// This script is used during the level select animations.
public class Verticaler : MonoBehaviour
{
	
	public bool isUp;
	public float magnitude = 1.0f;
	public float time = 1.0f;
	
	// Use this for initialization
	void OnEnable()
	{
		// Clears old tweens so re-enabling does not stack a second loop.
		LeanTween.cancel(gameObject);
		
		if (isUp)
		{
			MoveUpDownBack();
		}
		else
		{
			MoveUpDown();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void MoveUpDown ()
	{
		// Each leg starts from the current position, so an interrupted move can shift where the
		// bob is centred.
		LeanTween.moveLocalY (gameObject, transform.localPosition.y - magnitude, time)
			.setOnComplete (MoveUpDownBack);
	}
	
	void MoveUpDownBack ()
	{
		LeanTween.moveLocalY (gameObject, transform.localPosition.y + magnitude, time)
			.setOnComplete (MoveUpDown);
	}
}

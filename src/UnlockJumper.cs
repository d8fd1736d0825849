using UnityEngine;

// Drives the animation of the characters when unlocked
public class UnlockJumper : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void EnableScript ()
	{
		JumpUp();

	}

	void JumpUp ()
	{
		// Rises 0.5 in 0.3 seconds and drops back in 0.5 seconds, looping forever through the
		// completion callbacks.
		LeanTween.moveLocalY (gameObject, transform.localPosition.y + 0.5f, 0.3f)
			.setEase (LeanTweenType.easeOutCubic)
				.setOnComplete (JumpDown);
	}

	void JumpDown ()
	{
		LeanTween.moveLocalY (gameObject, transform.localPosition.y - 0.5f, 0.5f)
			.setEase (LeanTweenType.easeInCubic)
				.setOnComplete (JumpUp);
	}
}

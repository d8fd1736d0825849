/*
 * Drives one obstacle object. It draws its score and label text above other sprites, swaps its
 * sprites and text colour, and drops it with a tween. For a saved character it runs a chain: the
 * flag sprite changes, a two-sprite flap loops, and after two seconds the flag hides, the
 * character slides left and starts bouncing through UnlockJumper.
 */
using UnityEngine;

public class SObstacle : MonoBehaviour
{
	// -> VARS

	public bool m_hasLanded;
	public GameObject m_objectBest;
	public SpriteRenderer m_spriteCharacter;

	public SpriteRenderer m_spriteCharacter1;
	public SpriteRenderer m_spriteCharacter2;

	public TextMesh m_textmeshScore;
	public TextMesh m_textmeshLabel;

	public Sprite m_spriteLive;
	public Sprite m_spriteFlap;

	public GameObject m_objectFlag;
	public Sprite m_SpriteFlagNormal;
	public Sprite m_SpriteFlagSave;  

	// -> METHODS

	// Use this for initialization
	void Start()
	{
		m_hasLanded = false;

		if (m_textmeshScore) 
		{
			// Order 11 puts the text above sprites with a lower order in the same sorting layer.
			m_textmeshScore.GetComponent<Renderer> ().sortingOrder = 11;
		}

		if (m_textmeshLabel) 
		{
			m_textmeshLabel.GetComponent<Renderer> ().sortingOrder = 11;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void Reset ()
	{
		m_objectFlag.GetComponent<SpriteRenderer> ().sprite = m_SpriteFlagNormal; 
	}

	public void Fall ()
	{
		// Cancelling first stops an earlier tween on this object from fighting the 10-unit,
		// 1-second drop.
		LeanTween.cancel (gameObject);
		LeanTween.moveLocalY (gameObject, transform.localPosition.y - 10, 1.0f);
	}

	public void FallSlow ()
	{
	}

	public void FlyLeft ()
	{
		AnimateFlap ();
		m_objectFlag.GetComponent<SpriteRenderer> ().sprite = m_SpriteFlagSave; 
		LeanTween.delayedCall (2.0f, Jump);
	}

	void Jump ()
	{
		m_objectFlag.SetActive (false);
		// The target is the obstacle's own local x minus 9, applied as the character's local x
		// over 3 seconds.
		LeanTween.moveLocalX (m_spriteCharacter.gameObject, transform.localPosition.x - 9, 3.0f);
		m_spriteCharacter.GetComponent<UnlockJumper> ().EnableScript ();
	}

	void AnimateFlap ()
	{
		// AnimateFlap and AnimateIdle schedule each other every 0.5 seconds, so the flap loop
		// never ends on its own.
		LeanTween.delayedCall(0.5f, AnimateIdle);
		m_spriteCharacter.sprite = m_spriteFlap;
	}

	void AnimateIdle()
	{
		LeanTween.delayedCall(0.5f, AnimateFlap);
		m_spriteCharacter.sprite = m_spriteLive;
	}

	public void SetSprite (Sprite sprite, Color color)
	{
		GetComponent<SpriteRenderer> ().sprite = sprite;
		m_spriteCharacter1.sprite = sprite;
		m_spriteCharacter2.sprite = sprite;
		m_textmeshScore.color = color;
		m_textmeshLabel.color = color;
	}
}

/*
 * A "ObstacleDie" collision kills the character; a "ObstacleCurrency" trigger hides that candy and
 * adds its value to the character.
 */
using UnityEngine;

public class DieChecker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "ObstacleDie")
        {
            SCharacter.instance.Die();
        }
    }

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "ObstacleCurrency") {
			CharacterCurrency candy = other.gameObject.GetComponent<CharacterCurrency>();
			// Hiding the candy lets ScoreRoutine reposition it at the next platform.
			other.gameObject.SetActive(false);

			SCharacter.instance.AddCurrency(candy.m_currentValue);
		}

	}
}

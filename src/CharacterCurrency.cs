using UnityEngine;
using System.Collections.Generic;

public class CharacterCurrency : MonoBehaviour {

	public List<Sprite> m_listSprites;
	public int m_currentValue = 1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void UpdateSprite(int index) {
		GetComponent<SpriteRenderer> ().sprite = m_listSprites [index];
		// The value is index + 1, so sprite 0 is worth 1. index must lie inside m_listSprites.
		m_currentValue = index + 1;
	}
}

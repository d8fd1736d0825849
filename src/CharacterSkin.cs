using UnityEngine;

/// <summary>
/// One character of the shop. A price-based skin is bought with coins; the others unlock at a score.
/// </summary>
[System.Serializable]
public class CharacterSkin
{
	public string name;
	public int price;
	public bool isPriceBased;

	public Sprite idle;
	public Sprite charge;
	public Sprite die;

	public AudioClip sfxCharge;
	public AudioClip sfxLand;
	public AudioClip sfxJump;
}

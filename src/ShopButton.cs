using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// ShopButton
// This is the script attached to each character button
// This script updates the button sprite based on purchase
public class ShopButton : MonoBehaviour
{
    public List<Sprite> m_listSprites;
    public GameObject m_objectCar;
	public Text m_textCurrency;
	public GameObject m_objectCandy;

	int m_currentButtonType;

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Index 0 is unlocked, 1 is score-locked and 2 is coin-locked. Only the state asked for sets
	/// the sprite and what is shown.
	/// </summary>
	public void UpdateButton (int index)
	{
		int i = 0;
		foreach (Sprite sprite in m_listSprites)
		{
			if (i == index)
			{
 				 GetComponent<Image>().sprite = sprite;

				if (i == 0)
				{
					m_objectCar.SetActive(true);
					m_textCurrency.gameObject.SetActive(false);
					m_textCurrency.text = string.Empty;
					m_objectCandy.SetActive(false);
				}
				else if (i == 1)
				{ 
					m_objectCar.SetActive(false);
					m_textCurrency.gameObject.SetActive(true); 
					m_textCurrency.text = "10 PTS";
					m_objectCandy.SetActive(false);
				}
				else if (i == 2)
				{ 
					m_objectCar.SetActive(false);
					m_textCurrency.gameObject.SetActive(true); 
					m_textCurrency.text = "$100";
					m_objectCandy.SetActive(true);
				}
			}

			i++;
		}
	}
}

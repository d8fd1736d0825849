/*
 * Shows the results after a run. On enable it hides the images and labels, shows the score, and
 * points to the first still-locked character that unlocks by score. Each frame it then fades them
 * in, and its buttons replay, open the shop or share a screenshot.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// SResultsPopup script
// This is the script attached to the Popup Results
// Animates the Score and displays it
public class SResultsPopup : OGPopupScene 
{
	// -> VARIABLES
	
	public GameObject m_objectPause;
	public Text m_textScore;
	public Color m_colorScore;
	public List<Image> m_listImages;
	public List<float> m_listAlpha;
	public List<Text> m_listText;
	public float m_currentAlpha;
	public AudioClip m_audioResults;

	// Category
	public Image m_spriteImage; 
	public Text m_textUnlocked;

	// -> METHODS
	
	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		// Alpha rises 3 per second and caps at 2. Each item adds its own m_listAlpha offset, so an
		// offset of -1 makes an item appear only after about a third of a second.
		m_currentAlpha += 3.0f * Time.deltaTime;
		
		if (m_currentAlpha >= 2.0f)
		{
			m_currentAlpha = 2.0f;
		}
		
		int i = 0;
		foreach (Image img in m_listImages)
		{
			Color col = img.color;
			img.color = new Color(col.r, col.g, col.b, m_listAlpha[i] + m_currentAlpha);
			
			// m_listText and m_listAlpha are indexed in step with m_listImages and need at least
			// as many entries.
			m_listText[i].color = new Color(1.0f, 1.0f, 1.0f, m_listAlpha[i]  + m_currentAlpha);
			i++;
		}
	}
	
	// Monitors the event for turning the popup on
	void OnEnable()
	{
		m_currentAlpha = 0;

		int i = 0;
		foreach (Image img in m_listImages)
		{
			Color col = img.color;
			img.color = new Color(col.r, col.g, col.b, m_currentAlpha);
			
			m_listText[i].color = new Color(0.0f, 0.0f, 0.0f, m_currentAlpha);
			i++;
		}

		m_objectPause.SetActive(false);
		m_textScore.color = m_colorScore;
		m_textScore.text = string.Empty + SCharacter.instance.m_currentScore;


		int j = 0;
		foreach (CharacterSkin skin in SCharacter.instance.m_listCharacterSkins)
		{
			// The first locked skin that is not bought with coins gets its die sprite and unlock
			// score, and the method returns early.
			if (!OGDatastore.Instance.db.gameCharUnlocked[j] && !skin.isPriceBased)
			{
				m_spriteImage.overrideSprite = skin.die;
				m_textUnlocked.text = "UNLOCK AT " + skin.price + " PTS";
				return;
			} 

			j++;
		}


		// Reached only when no such locked skin remains.
		m_spriteImage.gameObject.SetActive (false);
		m_textUnlocked.text = "GO TO SHOP";
	}
	
	// Handles the events for the buttons
	
	public override void OnButtonUp (OGButton btn)
    {
		if (btn.name == "btn_replay")
		{
			SCharacter.instance.Reset();
			OGGameMgr.Instance.ShowPopup("SHomePopup");
			OGStats.Instance.db.numOfRetries ++;
		}
		else if (btn.name == "btn_shop")
        {
            OGGameMgr.Instance.ShowPopup("SShopPopup");
		}
		else if (btn.name == "btn_share")
		{
			string shareMsg = string.Format(OGConstant.OGNativeShareMessage, SCharacter.instance.m_currentScore);
			
			
			OGNativeShare.Instance.TakeScreenshotAndShare( shareMsg,
			                                              OGConstant.OGNativeShareUrl);
		}
	}
}

using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// SHomePopup script
// This is the script attached to the Popup SHomePopup
// This is the first popup shown when the game starts.
public class SHomePopup : OGPopupScene
{
	// -> VARIABLES
	
	public GameObject m_objectScore;
	public GameObject m_objectBestScore; 
	public GameObject m_objectPause;
	public Text m_textScore;
	public Color m_colorScore;
	public List<Image> m_listImages;

	public Image m_sfxButton;
	public Sprite m_textureSFXOn;
	public Sprite m_textureSFXOff;

	// Home screen animations
	public float m_currentAlpha;
	public bool m_willDisappear;

	// -> METHODS
	
	// Use this for initialization
	void Start()
    {
		// Starting below zero keeps both fade branches in Update idle until a button sets the
		// alpha.
		m_currentAlpha = -1.0f;
		m_willDisappear = true;
	}
	
	// Update is called once per frame
	void Update()
    {
		// Fades out at 2 alpha per second, so a full fade from 1 takes about half a second;
		// clamping to 0 keeps this branch running every frame at alpha 0.
		if (m_willDisappear && m_currentAlpha >= 0.0f)
		{
			m_currentAlpha -= 2 * Time.deltaTime;
			if (m_currentAlpha <= 0)
			{
				m_currentAlpha = 0.0f;
			}
			
			foreach (Image img in m_listImages)
			{
				Color col = img.color;
				img.color = new Color(col.r, col.g, col.b, m_currentAlpha);
			}
			
		}
		// Fades in at the same rate; once clamped to 1 this branch still runs every frame,
		// rewriting alpha 1.
		if (!m_willDisappear && m_currentAlpha <= 1)
		{
			m_currentAlpha += 2 * Time.deltaTime;
			if (m_currentAlpha >= 1)
			{
				m_currentAlpha = 1.0f;
			}
			
			foreach (Image img in m_listImages)
			{
				Color col = img.color;
				img.color = new Color(col.r, col.g, col.b, m_currentAlpha);
			}
		}
	}
	
	// A tech function that's attached to this popup screen
	void OnEnable()
	{
		OG.Tech.HomeScene_OnEnable();

		OG.Tech.OGBackdoor_SettingScene_OnDisable ();
	}
	
	// Monitors the down event for the buttons

	public override void OnButtonDown (OGButton btn)
    {
        if (btn.name == "btn_play")
		{
			// Setting alpha to 1 starts the fade-out in Update, because m_willDisappear is already
			// true.
			m_currentAlpha = 1;
			Debug.LogError ("Alpha2 : " + m_currentAlpha);
			SCharacter.instance.StartGame ();
			SCharacter.instance.JumpDown ();
			OG.Tech.LevelScene_OnEnable();
		}
	}
	
	// Monitors the up event for the buttons
	
	public override void OnButtonUp (OGButton btn)
	{	
		// Button releases are ignored unless the character is on the home state, so taps during
		// play or over another popup do nothing here.
		if (SCharacter.instance.m_eState != SGAME_STATE.HOME)
		{
			return;
		}
		
		if (btn.name == "btn_about")
        {
            OGGameMgr.Instance.ShowPopup("SAboutPopup");
			SCharacter.instance.m_eState = SGAME_STATE.SHOP;
    	}
		else if (btn.name == "btn_shop")
		{
			OGGameMgr.Instance.ShowPopup("SShopPopup");
            SCharacter.instance.m_eState = SGAME_STATE.SHOP;
		}
		else if (btn.name == "btn_bgm")
		{
			// A single stored flag drives both music and sound effects, and the button sprite
			// follows it.
			OGDatastore.Instance.db.bgmEnabled = !OGDatastore.Instance.db.bgmEnabled;

			if (OGDatastore.Instance.db.bgmEnabled)
			{
				m_sfxButton.overrideSprite = m_textureSFXOn;

				OAudioMgr.Instance.SetEnabledBGM(true);
				OAudioMgr.Instance.SetEnabledSFX(true);
			}
			else
			{
				m_sfxButton.overrideSprite = m_textureSFXOff;
				
				OAudioMgr.Instance.SetEnabledBGM(false);
				OAudioMgr.Instance.SetEnabledSFX(false);
			}
		}
		else if (btn.name == "btn_rate")
		{
			OGRateUs.Instance.ShowNonincentRateUs();
		}
	}
}

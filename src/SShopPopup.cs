using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

// SShopPopup script
// This is the script attached to the Popup SShopPopup
// This is the popup that shows the store.
public class SShopPopup : OGPopupScene
{
	// -> VARIABLES

	public GameObject m_objectBest;
    public RectTransform m_objectRectShop;
	public List<ShopButton> m_listButtons;
	public AudioClip m_audioUnlock;
	public AudioClip m_audioButton;
	public AudioClip m_audioAlert;
	public ScrollRect m_scrollRectView;

	// Motion
	Image m_imageIcon;
	Sprite m_spriteIdle;
	Sprite m_spriteFly;
	private bool m_isAnimating;
	AudioClip m_audioVoice;
	private bool m_isCoinShaking;

	// -> METHODS

	// Use this for initialization
	void Start()
    {
	}

	// Update is called once per frame
	void Update()
    {
	}

	/// <summary>
	/// Names and prices are copied from the constant tables into the skins by button index, so both
	/// tables and the skin list need one entry per button.
	/// </summary>
	void OnEnable ()
	{
		transform.localPosition = Vector3.zero;

		int index = 0;

		List< CharacterSkin > skins = SCharacter.instance.m_listCharacterSkins;
		
		foreach(ShopButton button in m_listButtons)
		{
			skins[index].name = OGConstant.CharacterNames[index];
			skins[index].price = OGConstant.CharacterPrices[index];
			
			// Player has unlocked a character
			if (OGDatastore.Instance.db.gameCharUnlocked[index])
			{
				// Update button sprite.
				button.UpdateButton(0);
				
				button.m_objectCar.SetActive(true);
				button.m_objectCar.GetComponent<Image>().overrideSprite = skins[index].idle;
				
				button.m_textCurrency.text = string.Empty;
				button.m_objectCandy.SetActive(false);
				button.m_textCurrency.alignment = TextAnchor.MiddleCenter;
			}

			// Check if need to unlock via ingame currency
			else if (skins[index].isPriceBased)
			{
				// Update button sprite.
				button.UpdateButton(2);

				button.m_textCurrency.text = string.Empty + skins[index].price;
				button.m_textCurrency.alignment = TextAnchor.MiddleLeft;
					
				button.m_objectCar.SetActive(false);
				button.m_objectCandy.SetActive(true);
			}
			// Check if need to unlock character via score
			else
			{
				// Update button sprite.
				button.UpdateButton(1);
				
				button.m_textCurrency.text = string.Empty + skins[index].price + " pts";
				
				button.m_objectCar.SetActive(false);
				button.m_objectCandy.SetActive(false);
				button.m_textCurrency.alignment = TextAnchor.MiddleCenter;
			}
			
			index ++;
		}
		
		// Remove motion tween if shop unlocking animation is active
		m_isAnimating = false;
    	// Places the shop panel at its starting offset each time the popup opens.
    	m_objectRectShop.localPosition = new Vector3(0, -583, 0);
	}

	// Monitors the down event for the buttons
	
	public override void OnButtonDown (OGButton btn)
	{
		// Stops scroll momentum so a press on a button is not carried on as a drag.
		m_scrollRectView.StopMovement ();
	}
	
	// Monitors the event for tapping the buttons
	
	public override void OnButtonUp (OGButton btn)
    {
		if (btn.name == "btn_back")
		{
			// Diff scenarios if Go to Store coming from results page.
			if (SCharacter.instance.m_eState == SGAME_STATE.DIE)
			{
				OGGameMgr.Instance.ShowPopup("SResultsPopup");
			}
			else
			{
				OGGameMgr.Instance.ShowPopup("SHomePopup");
				SCharacter.instance.m_eState = SGAME_STATE.HOME;

				m_objectBest.SetActive(true);
			}

			// Blocks a new success animation after leaving; the flag resets on the next open.
			m_isAnimating = true;
		}
		else
		{
			// Stop existing motion of doing character select
			if (m_imageIcon != null)
			{
				m_imageIcon.overrideSprite = m_spriteIdle;
			}

			// Check if a character has been selected.
			int i = 0;

			List< CharacterSkin > skins = SCharacter.instance.m_listCharacterSkins;

			foreach(ShopButton button in m_listButtons)
			{
				// Check if character has been previously unlocked.
				bool hasPrevUnlocked = OGDatastore.Instance.db.gameCharUnlocked[i];

				// Check if need to unlock character by ingame currency.
				if (!hasPrevUnlocked && skins[i].isPriceBased && button.gameObject.name == btn.name && OGDatastore.Instance.db.currency >= skins[i].price)
				{
					// Substract unlock price.
					OGDatastore.Instance.db.currency -= skins[i].price;
					
					// Unlock character.
					OGDatastore.Instance.db.gameCharUnlocked[i] = true;
					// Saved right after the deduction and unlock so the two are stored together.
					OGDatastore.Instance.SaveAllModelsToDisk();
                    
                    // Update score
                    SCharacter.instance.m_textCurrency.text = string.Empty + OGDatastore.Instance.db.currency;
					
					// Selection is changed
					OGStats.Instance.db.totalCharactersBuy++;
					OGStats.Instance.db.totalCoinsSpent += skins[i].price;
					OGStats.Instance.db.lastCharacterIndexBought = i;
					OGStats.Instance.db.lastCoinSpentOnCharacter = skins[i].price;
					OG.Tech.OGAnalytics_CharShop_AfterBuyingCharacter( skins[i].price, i );
					OG.Tech.OGAnalytics_OnCoinSpent( skins[i].price, OGConstant.CharacterNames[i] );

					// Update button sprite.
					button.UpdateButton(0);
					
					// Show character in UI.
					button.m_objectCar.SetActive(true);
					button.m_objectCar.GetComponent<Image>().overrideSprite = skins[i].idle;

					m_imageIcon = button.m_objectCar.GetComponent<Image>();
					m_spriteIdle = skins[i].idle;
					m_spriteFly = skins[i].charge;

					// Voice falls back from charge to land to jump sound, whichever clip exists
					// first.
					if (skins[i].sfxCharge)
					{
						m_audioVoice = skins[i].sfxCharge;
					}
					else if (skins[i].sfxLand)
					{
						m_audioVoice = skins[i].sfxLand;
					}
					else
					{
						m_audioVoice = skins[i].sfxJump;
					}

					// Play audio voice
					LeanTween.delayedCall(0.5f, PlaySFX);

					button.m_textCurrency.text = string.Empty;
					button.m_objectCandy.SetActive(false);
					button.m_objectCar.SetActive(true);
					
					// Play sound fx

					OAudioMgr.Instance.PlaySFX( m_audioUnlock );

					Debug.Log("UNLOCK");

					// Animate success
					LeanTween.cancel(gameObject);
					if (!m_isAnimating)
					{
						AnimateSuccess();
						m_isAnimating = true;
					}
				}
				// Select a previously unlocked character.
				else if (hasPrevUnlocked && button.gameObject.name == btn.name)
				{
					// Go to home
					OGGameMgr.Instance.ShowPopup("SHomePopup");
					OGStats.Instance.db.lastCharacterIndexUsed = i;
					SCharacter.instance.m_eState = SGAME_STATE.HOME;
					SCharacter.instance.SetCharacter(i, true);
					SCharacter.instance.Reset();

					// Play sound fx

					OAudioMgr.Instance.PlaySFX( m_audioButton );
				}

				else if (!hasPrevUnlocked && skins[i].isPriceBased && button.gameObject.name == btn.name)
				{
					// The shake flag stops a second shake from starting on top of one that is
					// still moving the object.
					if (!m_isCoinShaking)
					{
						OAudioMgr.Instance.PlaySFX( m_audioAlert );
						StartCoroutine(Shake (0.2f, 0.2f, SCharacter.instance.m_textCurrency.gameObject ));
					}
				}
				// If high score has not reached for the character
				else if (!skins[i].isPriceBased && button.gameObject.name == btn.name)
				{
					if (!m_isCoinShaking)
					{
						StartCoroutine(Shake (0.1f, 0.2f, SCharacter.instance.m_textBestScore.gameObject ));
					}
					// Unlike the coin case, this alert sound and the native alert play even while
					// a shake is running.
					OAudioMgr.Instance.PlaySFX( m_audioAlert );
					
					string msg = string.Format( OGConstant.NotReachedScoreYetMessage, skins[i].price );
					
					OGNativeAlert.Instance.ShowAlert(OGConstant.NotReachedScoreYetTitle,
					                                 msg,
					                                 "OK");
					
				}
				
				i++;
			}
		}
	}

	/// <summary>
	/// Jitters the object around its start position for the given time, then puts it back.
	/// </summary>
	IEnumerator Shake(float magnitude, float duration, GameObject obj)
	{
		m_isCoinShaking = true;
		
		float elapsed = 0.0f;
		Vector3 originalObjPos = obj.transform.position;
		
		while (elapsed < duration) 
		{
			elapsed += Time.deltaTime;
			
			float percentComplete = elapsed / duration;         
			// The damper stays 1 for the first 75% of the time, then falls to 0; at 87.5% it is
			// 0.5.
			float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

			// map noise to [-1, 1]
			float x = Random.value * 2.0f - 1.0f;
			float y = Random.value * 2.0f - 1.0f;
			x *= magnitude * damper;
			y *= magnitude * damper;
			
			obj.transform.position = new Vector3(originalObjPos.x + x, 
			                                     originalObjPos.y + y,
			                                     originalObjPos.z);
			
			yield return null;
		}
		
		obj.transform.position = originalObjPos;
		
		m_isCoinShaking = false;
	}

	void PlaySFX ()
	{
		OAudioMgr.Instance.PlaySFX (m_audioVoice);
	}

	void AnimateSuccess ()
	{
		m_imageIcon.overrideSprite = m_spriteIdle;
		LeanTween.delayedCall(gameObject, 0.5f, AnimateSuccessRoutine);
	}

	void AnimateSuccessRoutine()
	{
		m_imageIcon.overrideSprite = m_spriteFly;
		LeanTween.delayedCall(gameObject, 0.5f, AnimateSuccess);
	}
}

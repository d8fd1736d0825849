using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// SCharacter script
// This is the script attached to the player character
// It hops from platform to platform, scores each landing, collects candy and dies
public class SCharacter : MonoBehaviour
{
	// -> CONSTANTS

	// Height of the character above the platform it stands on
	private const float STAND_HEIGHT = 0.9f;
	// How far a hop rises above the higher of its two ends
	private const float JUMP_HEIGHT = 1.0f;

	// -> VARIABLES

	public static SCharacter instance;

	public SGAME_STATE m_eState;
	public int m_currentScore;
	public int m_currentPreviousScore;

	public List<CharacterSkin> m_listCharacterSkins;
	public Sprite m_spritePlatform;
	public Color m_colorPlatformText;
	public Text m_textCurrency;
	public Text m_textBestScore;
	public SHomePopup m_homePopup;

	private Vector3 m_startPosition;
	private Vector3 m_poleStartPosition;
	private SObstacle m_currentPlatform;

	// -> METHODS

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start()
	{
		m_startPosition = transform.localPosition;
		m_poleStartPosition = BLevelManager.instance.m_objectPole.transform.localPosition;

		SetCharacter(OGDatastore.Instance.db.currentCharSkin, false);
		m_textCurrency.text = string.Empty + OGDatastore.Instance.db.currency;
		m_textBestScore.text = string.Empty + OGDatastore.Instance.db.bestScore;

		Reset();

		// A first-time player gets the tutorial, with the game stopped until its play button
		if (OGDatastore.Instance.db.bestScore == 0)
		{
			Time.timeScale = 0;
			OGGameMgr.Instance.ShowPopup("STutorialPopup");
		}
		else
		{
			OGGameMgr.Instance.ShowPopup("SHomePopup");
		}
	}

	// Update is called once per frame
	void Update()
	{
		// A screen tap jumps only while standing; taps during a hop or while the level moves do nothing
		if (m_eState == SGAME_STATE.IDLE && Input.GetMouseButtonDown(0))
		{
			JumpTo(NextPlatform());
		}
	}

	public void StartGame()
	{
		m_currentScore = 0;
		m_currentPreviousScore = OG.Stats.db.secondLastHighscore;
		m_homePopup.m_willDisappear = true;
	}

	// Hops onto the first platform that the level reset placed
	public void JumpDown()
	{
		JumpTo(NextPlatform());
	}

	public void AddCurrency(int value)
	{
		OGDatastore.Instance.db.currency += value;
		OG.Stats.db.totalCoinsEarned += value;
		OG.Stats.db.lastCoinsEarned += value;

		m_textCurrency.text = string.Empty + OGDatastore.Instance.db.currency;
	}

	public void Die()
	{
		if (m_eState == SGAME_STATE.DIE)
		{
			return;
		}

		m_eState = SGAME_STATE.DIE;
		LeanTween.cancel(gameObject);
		LeanTween.cancel(BLevelManager.instance.m_objectPole);
		GetComponent<SpriteRenderer>().sprite = CurrentSkin().die;

		OG.Stats.db.LastScore = m_currentScore;
		if (m_currentScore > OG.Stats.db.highscore)
		{
			OG.Stats.db.highscore = m_currentScore;
			OG.Stats.db.numOfNewHighscores++;
		}

		if (m_currentScore > OGDatastore.Instance.db.bestScore)
		{
			OGDatastore.Instance.db.bestScore = m_currentScore;
			m_textBestScore.text = string.Empty + m_currentScore;
		}

		OGDatastore.Instance.SaveAllModelsToDisk();

		OGGameMgr.Instance.ShowPopup("SResultsPopup");
	}

	// Back to the start of the level, on the home state
	public void Reset()
	{
		GameObject pole = BLevelManager.instance.m_objectPole;
		LeanTween.cancel(gameObject);
		LeanTween.cancel(pole);
		transform.localPosition = m_startPosition;
		pole.transform.localPosition = m_poleStartPosition;
		GetComponent<SpriteRenderer>().sprite = CurrentSkin().idle;

		// The level reset places the camera from the character, so it comes after the move back
		BLevelManager.instance.Reset();

		m_currentPlatform = null;
		m_currentScore = 0;
		m_eState = SGAME_STATE.HOME;

		// Home fades back in from nothing; the next play fades it out again
		m_homePopup.m_willDisappear = false;
		m_homePopup.m_currentAlpha = 0;
	}

	public void SetCharacter(int index, bool save)
	{
		GetComponent<SpriteRenderer>().sprite = m_listCharacterSkins[index].idle;
		OGDatastore.Instance.db.currentCharSkin = index;

		if (save)
		{
			OGDatastore.Instance.SaveModelToDisk<GameDb>();
		}
	}

	private CharacterSkin CurrentSkin()
	{
		return m_listCharacterSkins[OGDatastore.Instance.db.currentCharSkin];
	}

	// The lowest active platform not yet landed on
	private SObstacle NextPlatform()
	{
		SObstacle next = null;
		foreach (SObstacle platform in BLevelManager.instance.GetComponentsInChildren<SObstacle>())
		{
			if (!platform.m_hasLanded && (next == null || platform.transform.localPosition.y < next.transform.localPosition.y))
			{
				next = platform;
			}
		}
		return next;
	}

	private void JumpTo(SObstacle platform)
	{
		m_eState = SGAME_STATE.JUMP;
		GetComponent<SpriteRenderer>().sprite = CurrentSkin().charge;
		OAudioMgr.Instance.PlaySFX(CurrentSkin().sfxJump);

		float landing = platform.transform.localPosition.y + STAND_HEIGHT;
		float top = Mathf.Max(transform.localPosition.y, landing) + JUMP_HEIGHT;

		LeanTween.cancel(gameObject);
		LeanTween.moveLocalY(gameObject, top, 0.3f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
			LeanTween.moveLocalY(gameObject, landing, 0.2f).setEase(LeanTweenType.easeInCubic).setOnComplete(() => Land(platform)));
	}

	private void Land(SObstacle platform)
	{
		platform.m_hasLanded = true;
		m_currentScore++;
		GetComponent<SpriteRenderer>().sprite = CurrentSkin().idle;
		OAudioMgr.Instance.PlaySFX(CurrentSkin().sfxLand);

		if (m_currentPlatform != null)
		{
			m_currentPlatform.Fall();
		}
		m_currentPlatform = platform;

		// The pole stands under the character again
		GameObject pole = BLevelManager.instance.m_objectPole;
		LeanTween.cancel(pole);
		pole.transform.localPosition = new Vector3(pole.transform.localPosition.x,
			transform.localPosition.y + m_poleStartPosition.y - m_startPosition.y, pole.transform.localPosition.z);

		// The locked score-based skin that SpawnNext offered on this platform is unlocked
		for (int i = 0; i < m_listCharacterSkins.Count; i++)
		{
			CharacterSkin skin = m_listCharacterSkins[i];
			if (!OGDatastore.Instance.db.gameCharUnlocked[i] && !skin.isPriceBased && m_currentScore > 1 && m_currentScore == skin.price)
			{
				OGDatastore.Instance.db.gameCharUnlocked[i] = true;
				OG.Stats.db.totalCharactersRewarded++;
				OG.Stats.db.lastCharacterIndexRewarded = i;
				OGDatastore.Instance.SaveDbToDisk();

				platform.FlyLeft();
			}
		}

		BLevelManager.instance.SpawnNext();
	}
}

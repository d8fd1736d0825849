/*
 * Builds an endless vertical stack of pooled platforms and moves the camera, character, pole and
 * candy to follow it. Reset calls the pool's ResetAll, restarts the running height and index, and
 * places the first platform through InstantiateLevel. Each SpawnNext raises the height by a gap,
 * drops a new platform in from above and tweens the camera. That tween's completion calls
 * ScoreRoutine, which returns the character state to IDLE. m_currentHeight and m_currentIndex are
 * running totals shared by all three methods, so Reset must run before spawning.
 */
using UnityEngine;
using System.Collections.Generic;

public class BLevelManager : MonoBehaviour {

	public static BLevelManager instance;
	public List<int> m_listDifficulty;
	public GameObject m_objectCamera;
	public GameObject m_objectCharacter;
	public GameObject m_objectPole;
	public GameObject m_objectCandy;
	private float m_candyPosition;

	private int m_currentIndex;
	private int m_currentDifficulty;
	private float m_currentHeight;
	private int m_previousHeight;

	//HEIGHT
	private float DIFFICULTY_CANDY_HARD = 5;
	private float DIFFICULTY_CANDY_MED = 4.5f;
	private float DIFFICULTY_CANDY_EASY = 4.0f;

    //DIFFICULTY
	private float DIFFICULTY_1_BOTTOM = 1.2f;
	private float DIFFICULTY_1_TOP = 2.0f;

	private float DIFFICULTY_2_BOTTOM = 1.2f;
	private float DIFFICULTY_2_TOP = 3.0f;

	private float DIFFICULTY_3_BOTTOM = 1.2f;
	private float DIFFICULTY_3_TOP = 4.0f;

	private float DIFFICULTY_4_BOTTOM = 2.0f;
	private float DIFFICULTY_4_TOP = 4f;

	private float DIFFICULTY_5_BOTTOM = 2.0f;
	private float DIFFICULTY_5_TOP = 4.5f;

	private float DIFFICULTY_6_BOTTOM = 2.0f;
	private float DIFFICULTY_6_TOP = 5f;

	private float DIFFICULTY_7_BOTTOM = 2.8f;
	private float DIFFICULTY_7_TOP = 4f;

	private float DIFFICULTY_8_BOTTOM = 2.8f;
	private float DIFFICULTY_8_TOP = 5f;

	private float DIFFICULTY_9_BOTTOM = 2.8f;
	private float DIFFICULTY_9_TOP = 5.5f;

	void Awake() {
		instance = this;
		// Registers the obstacle kinds with the pool in Awake, before any Start, so Reset can draw
		// "obstacle_light" from it.
		OObjectMgr.Instance.AddNewObject("obstacle_dark", 5, gameObject);
		OObjectMgr.Instance.AddNewObject("obstacle_light", 5, gameObject);
	}

	// Use this for initialization
	void Start () {
		m_candyPosition = m_objectCandy.transform.localPosition.y;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Reset() {
		OObjectMgr.Instance.ResetAll ();
		m_currentIndex = 0;
		// This is the start height for the first gap: with Reset's forced choice, the first
		// platform lands at -2.8 + 4 = 1.2.
		m_currentHeight = -2.8f;

		//ResetCamera
		m_objectCamera.transform.localPosition = new Vector3(0.0f,
			m_objectCharacter.transform.localPosition.y + DIFFICULTY_1_BOTTOM, -10);

		// A hackindex of 4 makes InstantiateLevel use case 3 instead of a random gap, so the
		// opening platform is fixed.
		InstantiateLevel (1, 4);
	}
	
	public void SpawnNext() {
		
		float cameraHeight = 0;
		
		// Every fifth platform from index 4 (4, 9, 14, ...) is a long jump with a gap of 6.5 +
		// index/50, capped at 8. For example, index 49 gives 7.48.
		if (m_currentIndex > 2 && (m_currentIndex + 1) % 5 == 0) {
			
            float extraHeight = m_currentIndex / 50.0f;

			if(extraHeight >= 1.5f) {
				extraHeight = 1.5f;
			}

			m_currentHeight += DIFFICULTY_9_TOP + 1.0f + extraHeight;
			
			// The camera offset for long jumps is 2.8 + 0.5 = 3.3, plus index/100 capped at 1 once
			// the index passes 50. The first such index is 54, giving 3.84.
			extraHeight = m_currentIndex / 100.0f;
			
			if(extraHeight >= 1.0f) {
				extraHeight = 1.0f;
			}
            
			if(m_currentIndex > 50) {
				cameraHeight = DIFFICULTY_9_BOTTOM + 0.5f + extraHeight;
			} else {
				cameraHeight = DIFFICULTY_9_BOTTOM + 0.5f;
			}
            
			m_candyPosition = DIFFICULTY_CANDY_HARD;
			
		} else {
			// Values 0 to 99 taken modulo 8 favour cases 0 to 3 slightly: those come up 13 times
			// in 100, and cases 4 to 7 only 12.
			int randomInt = UnityEngine.Random.Range(0, 100);

			// Each case adds a gap, sets the camera offset above the character and picks a candy
			// height, which is higher for later cases.
			switch (randomInt % 8) {
			case 0:
				m_currentHeight += DIFFICULTY_1_TOP;
                cameraHeight = DIFFICULTY_1_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_EASY;
				break;
			case 1:
				m_currentHeight += DIFFICULTY_2_TOP;
				cameraHeight = DIFFICULTY_2_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_EASY;
				break;
			case 2:
			    m_currentHeight += DIFFICULTY_3_TOP;
				cameraHeight = DIFFICULTY_3_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_EASY;
				break;
			case 3:
				m_currentHeight += DIFFICULTY_4_TOP;
				cameraHeight = DIFFICULTY_4_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_MED;
				break;
			case 4:
				m_currentHeight += DIFFICULTY_5_TOP;
				cameraHeight = DIFFICULTY_5_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_MED;
				break;
			case 5:
				m_currentHeight += DIFFICULTY_6_TOP;
				cameraHeight = DIFFICULTY_6_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_MED;
				break;
			case 6:
				m_currentHeight += DIFFICULTY_7_TOP;
				cameraHeight = DIFFICULTY_7_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_HARD;
				break;
			case 7:
				m_currentHeight += DIFFICULTY_8_TOP;
				cameraHeight = DIFFICULTY_8_BOTTOM;
				m_candyPosition = DIFFICULTY_CANDY_HARD;
				break;
			}
		}
		
		
		
		// The platform appears 5 units above its slot and is tweened down into it over 0.5
		// seconds.
		GameObject obs = OObjectMgr.Instance.Spawn2D ("obstacle_light", new Vector2(0.0f, m_currentHeight + 5));
		SObstacle obsScript = obs.GetComponent<SObstacle> ();
		obsScript.Reset ();

		LeanTween.cancel (obs);
		obsScript.m_hasLanded = false;
		obsScript.m_textmeshScore.text = "" + (m_currentIndex + 1);
		
		LeanTween.moveLocalY (obs, m_currentHeight, 0.5f);
		// Only this tween's completion triggers ScoreRoutine, which cancels it and sets the IDLE
		// state.
		LeanTween.moveLocalY (m_objectCamera, m_objectCharacter.transform.localPosition.y + cameraHeight, 0.5f).setOnComplete (ScoreRoutine);
		
		// The index is incremented after the score text is set, so the checks below compare
		// against the same 1-based number the platform shows.
		m_currentIndex ++;

		// These clear the best marker, label and unlock sprite left over from the pooled object's
		// earlier use.
		obsScript.m_objectBest.SetActive (false);
		obsScript.m_textmeshLabel.text = "";
        obsScript.m_spriteCharacter.gameObject.SetActive(false);

		//CHECK BEST SCORE
		if (m_currentIndex == OGDatastore.Instance.db.bestScore) {
			
			// This branch runs when the platform's number equals the stored best, and it takes
			// priority over the previous-best label.
			obsScript.m_objectBest.SetActive(true);
			obsScript.m_textmeshLabel.text = "BEST SCORE";
			
		} else if(m_currentIndex == SCharacter.instance.m_currentPreviousScore) {
			obsScript.m_textmeshLabel.text = "PREVIOUS BEST";

		} else {
			obsScript.m_objectBest.SetActive(false);
		}

        obsScript.m_spriteCharacter.transform.localPosition = new Vector3(-1.61f, 0.29f, 0);

        obsScript.SetSprite(SCharacter.instance.m_spritePlatform
            , SCharacter.instance.m_colorPlatformText);

        LeanTween.cancel(obsScript.m_spriteCharacter.gameObject);
        obsScript.m_spriteCharacter.GetComponent<UnlockJumper>().enabled = false;
        obsScript.m_objectFlag.SetActive(true);

        // counter keeps the skin list and the unlocked flags in step by position. A locked,
        // non-price-based skin appears on the platform whose number equals its price, from 2 up.
        // If several skins match, the last one in the list sets the sprites.
        int counter = 0;
        //UNLOCK
        foreach (CharacterSkin c in SCharacter.instance.m_listCharacterSkins)
        {
            if ((OGDatastore.Instance.db.gameCharUnlocked[counter] == false)
            && c.isPriceBased == false && (m_currentIndex > 1
            && m_currentIndex == c.price))
            {
                obsScript.m_textmeshLabel.text = "UNLOCK";
                obsScript.m_spriteCharacter.sprite = c.die;
                obsScript.m_spriteLive = c.idle;
                obsScript.m_spriteFlap = c.charge;
                obsScript.m_spriteCharacter.gameObject.SetActive(true);
            }

            counter++;
        }

		SCharacter.instance.m_eState = SGAME_STATE.MOVING;
	}
	
	/// <summary>
	/// Starts a 20-second sink of the character and pole by 4.8 units, brings back the candy and
	/// sets its value tier.
	/// </summary>
	void ScoreRoutine() {
		LeanTween.cancel (m_objectCamera);
		LeanTween.moveLocalY (m_objectCharacter, 
			m_objectCharacter.transform.localPosition.y - 4.8f, 20);
		
		LeanTween.moveLocalY (m_objectPole, 
			m_objectPole.transform.localPosition.y - 4.8f, 20);
		
		// Collected candy is hidden, and only then is it moved to the last SpawnNext height;
		// uncollected candy stays where it is.
		if(m_objectCandy.activeSelf == false) {
			m_objectCandy.SetActive(true);
			m_objectCandy.transform.localPosition = new Vector3(m_objectCandy.transform.localPosition.x, m_candyPosition
				, m_objectCandy.transform.localPosition.z);
		}
		LeanTween.alpha (m_objectCandy, 1f, 0.5f);

		// The tier is the index in tens, capped at 2: an index of 7 gives 0, 15 gives 1 and 42
		// gives 2. UpdateSprite then stores tier + 1, so the candy is worth 1 to 3.
		int tier = Mathf.FloorToInt(m_currentIndex / 10.0f);
        if (tier >= 2)
            tier = 2;

		CharacterCurrency charCur = m_objectCandy.GetComponent<CharacterCurrency> ();
		charCur.m_currentValue = tier;
		charCur.UpdateSprite (tier);

		SCharacter.instance.m_eState = SGAME_STATE.IDLE;
	}
	
	// Gets the object to start initing obstacles
	public void InstantiateLevel(int index, int hackindex = 0) {
		// Places index platforms at once with no drop tween. Only a negative hackindex keeps the
		// random gap; any other value forces case hackindex - 1. With the default of 0 that is -1,
		// and -1 % 8 is -1 in C#, so no case matches and the height stays.
		for (int i = 0; i < index; i++) {
			int randomInt =  UnityEngine.Random.Range(0, 100);

			if(hackindex >= 0) {
				randomInt = hackindex - 1;
			}

			switch (randomInt % 8) {
			case 0:
				m_currentHeight += DIFFICULTY_1_TOP;
				break;
			case 1:
				m_currentHeight += DIFFICULTY_2_TOP;
				break;
			case 2:
				m_currentHeight += DIFFICULTY_3_TOP;
				break;
			case 3:
				m_currentHeight += DIFFICULTY_4_TOP;
				break;
			case 4:
				m_currentHeight += DIFFICULTY_5_TOP;
				break;
			case 5:
				m_currentHeight += DIFFICULTY_6_TOP;
				break;
			case 6:
				m_currentHeight += DIFFICULTY_7_TOP;
				break;
			case 7:
				m_currentHeight += DIFFICULTY_8_TOP;
				break;
			}

			GameObject obs = OObjectMgr.Instance.Spawn2D ("obstacle_light", new Vector2(0.0f, m_currentHeight));
			SObstacle obsScript = obs.GetComponent<SObstacle> ();
			
			LeanTween.cancel (obs);
			obsScript.m_hasLanded = false;

            // index + 1 is this platform's number; numbers divisible by 15 show the character
            // sprite and, below, the UNLOCK label unless the best score matches.
            if (m_currentIndex + 1 > 2 && ((m_currentIndex + 1) % 15 == 0))
            {
                obsScript.m_spriteCharacter.gameObject.SetActive(true);
            }
            else
            {
                obsScript.m_spriteCharacter.gameObject.SetActive(false);
            }

            obsScript.m_textmeshScore.text = "" + (m_currentIndex + 1);
            
            obsScript.SetSprite(SCharacter.instance.m_spritePlatform
                , SCharacter.instance.m_colorPlatformText);

			m_currentIndex ++;
			
			//CHECK BEST SCORE
			if (m_currentIndex == OGDatastore.Instance.db.bestScore) {
				
				obsScript.m_objectBest.SetActive(true);
				obsScript.m_textmeshLabel.text = "BEST SCORE";
				
			} else if(m_currentIndex > 2 && (m_currentIndex % 15 == 0)) {
				obsScript.m_objectBest.SetActive(false);
				obsScript.m_textmeshLabel.text = "UNLOCK";
			} else {
				obsScript.m_objectBest.SetActive(false);
				obsScript.m_textmeshLabel.text = "";
			}
		}
		
		SCharacter.instance.m_eState = SGAME_STATE.MOVING;
	}
}

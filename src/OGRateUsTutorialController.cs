/*
 * Plays an animated rating tutorial on a canvas that stays hidden until ShowAnimation is called.
 * ShowAnimation resets the panels and starts the Android sequence: AnimatePanel slides the image
 * in, the finger moves and taps through FingerClick, the stars pop, and then ShowActionPanel
 * counts down and calls OGRateUs.OpenAppStore before hiding the container. ShowActionPanel is
 * started by name so the replay and store buttons can stop it by name; replay restarts the whole
 * sequence, and the store button switches to ShowRedirectText, which also ends by opening the
 * store and hiding the container.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OGRateUsTutorialController : MonoBehaviour
{
	/// <summary>
	/// Scene objects that the sequences show, hide, move and scale; none are checked for null
	/// before use.
	/// </summary>
	public GameObject canvas;
	public GameObject containerPanel;
	public GameObject imagePanel;
	public GameObject image;
	public GameObject finger;
	public GameObject actionPanel;
	public GameObject actionPanelText;
	public GameObject actionReplayBtn;
	public GameObject actionGoAppStoreBtn;
	public GameObject starsIOS;
	public GameObject starsGoogleplay;
	public GameObject header;
	public GameObject footer;

	/// <summary>
	/// Finger sprites are swapped by FingerClick, the iOS sprites step through the iOS sequence,
	/// and spriteGoogleplay is set by ShowAnimation.
	/// </summary>
	public Sprite spriteFinger;
	public Sprite spriteFingerClicked;
	public Sprite spriteIOS1;
	public Sprite spriteIOS2;
	public Sprite spriteIOS3;
	public Sprite spriteGoogleplay;

	void Awake ()
	{
		// Keeps the tutorial invisible from creation until ShowAnimation activates the container.
		containerPanel.SetActive(false);
	}

	/// <summary>
	/// Resets everything a previous run changed, so it serves both the first show and a replay.
	/// </summary>
	public void ShowAnimation ()
	{
		// RESET
		containerPanel.SetActive (true);
		actionPanel.SetActive (false);
		starsIOS.SetActive (false);
		starsGoogleplay.SetActive (false);
		actionPanelText.SetActive (false);

		// RESET POSITION
		finger.transform.localPosition = new Vector3 (249f, -421f, 0);
		header.transform.localPosition = new Vector3 (0f, 350f, 0);
		footer.transform.localPosition = new Vector3 (0f, -380f, 0);
		// Puts the image panel Screen.width local units to the right so AnimatePanel can slide it
		// to the centre.
		imagePanel.transform.localPosition = new Vector3 (Screen.width, 0, 0);
		image.GetComponent<Image>().sprite = spriteGoogleplay;

		// Only the Android sequence is started here.
		StartCoroutine (AnimateAndroidTutorial ());
	}

	/// <summary>
	/// The image slides in over 0.7 s while the header moves 60 units down and the footer 60 units
	/// up over 0.6 s; the 1.5 s wait lets both finish before the caller continues.
	/// </summary>
	IEnumerator AnimatePanel ()
	{
		// Move up main panel
		float timing = 0.7f;
		LeanTween.moveLocal (imagePanel, new Vector3 (0, 0, 0), timing).setEase (LeanTweenType.easeInOutSine);

		// Move down header and footer
		timing = 0.6f;
		LeanTween.moveLocal (header, new Vector3 (0, 290, 0), timing).setEase (LeanTweenType.easeOutSine);
		LeanTween.moveLocal (footer, new Vector3 (0, -320, 0), timing).setEase (LeanTweenType.easeOutSine);

		yield return new WaitForSeconds (1.5f);
	}

	/// <summary>
	/// Takes about 3.65 s before the action panel: 1.5 panel, 0.6 finger move, 0.4 pause, 0.5
	/// click, 0.1, 0.15 star growth and 0.4 settle.
	/// </summary>
	IEnumerator AnimateAndroidTutorial ()
	{
		yield return StartCoroutine (AnimatePanel ());

		float timing = 0.6f;
		LeanTween.moveLocal (finger, new Vector3 (117.1f, -156.4f, 0), timing).setEase (LeanTweenType.easeOutSine);
		yield return new WaitForSeconds (timing);

		timing = 0.4f;
		yield return new WaitForSeconds (timing);
		yield return StartCoroutine (FingerClick ());

		timing = 0.1f;
		yield return new WaitForSeconds (timing);
		starsGoogleplay.SetActive (true);

		timing = 0.15f;
		LeanTween.scale (starsGoogleplay, new Vector3 (1.2f, 1.2f, 1f), timing).setEase (LeanTweenType.easeOutSine);
		yield return new WaitForSeconds (timing);

		// Shrinks the stars back over the same 0.15 s.
		LeanTween.scale (starsGoogleplay, new Vector3 (1f, 1f, 1f), timing);
		timing = 0.4f;
		yield return new WaitForSeconds (timing);

		// Started by string name so StopCoroutine("ShowActionPanel") in the button handlers can
		// stop it.
		StartCoroutine ("ShowActionPanel");
	}

	/// <summary>
	/// Three finger taps step the image from the second to the third iOS sprite and then reveal the
	/// stars, followed by a last tap before the action panel.
	/// </summary>
	IEnumerator AnimateiOSTutorial ()
	{
		yield return StartCoroutine (AnimatePanel ());

		float timing = 0.4f;
		LeanTween.moveLocal (finger, new Vector3 (22.2f, 61f, 0), timing).setEase (LeanTweenType.easeOutSine);
		yield return new WaitForSeconds (timing);

		timing = 0.4f;
		yield return new WaitForSeconds (timing);
		yield return StartCoroutine (FingerClick ());

		image.GetComponent<Image>().sprite = spriteIOS2;
		timing = 0.4f;
		yield return new WaitForSeconds (timing);

		timing = 0.4f;
		LeanTween.moveLocal (finger, new Vector3 (-51.8f, -179f, 0), timing).setEase (LeanTweenType.easeOutSine);
		yield return new WaitForSeconds (timing);

		timing = 0.4f;
		yield return new WaitForSeconds (timing);
		yield return StartCoroutine (FingerClick ());

		image.GetComponent<Image>().sprite = spriteIOS3;
		timing = 0.4f;
		yield return new WaitForSeconds (timing);

		timing = 0.4f;
		LeanTween.moveLocal (finger, new Vector3 (79.8f, 158f, 0), timing).setEase (LeanTweenType.easeOutSine);
		yield return new WaitForSeconds (timing);

		yield return StartCoroutine (FingerClick ());
		starsIOS.SetActive (true);

		timing = 0.1f;
		LeanTween.scale (starsIOS, new Vector3 (1.4f, 1.4f, 1f), timing).setEase (LeanTweenType.easeOutSine);
		yield return new WaitForSeconds (timing);

		LeanTween.scale (starsIOS, new Vector3 (1f, 1f, 1f), timing).setEase (LeanTweenType.linear);
		yield return new WaitForSeconds (timing);
		timing = 0.4f;
		yield return new WaitForSeconds (timing);
		timing = 0.4f;

		LeanTween.moveLocal (finger, new Vector3 (133.5f, 193f, 0), timing).setEase (LeanTweenType.easeOutSine);
		yield return new WaitForSeconds (timing);

		yield return StartCoroutine (FingerClick ());
		timing = 0.4f;
		yield return new WaitForSeconds (timing);
		StartCoroutine ("ShowActionPanel");
	}

	/// <summary>
	/// Shows the pressed sprite for 0.3 s after a 0.2 s delay, 0.5 s per tap.
	/// </summary>
	IEnumerator FingerClick ()
	{
		yield return new WaitForSeconds (0.2f);
		finger.GetComponent<Image>().sprite = spriteFingerClicked;
		yield return new WaitForSeconds (0.3f);
		finger.GetComponent<Image>().sprite = spriteFinger;
	}

	/// <summary>
	/// If no button is pressed it runs about 5.9 s (three 0.3 s reveals, a 4 s countdown and five
	/// 0.2 s dot steps) and then opens the store by itself.
	/// </summary>
	IEnumerator ShowActionPanel ()
	{
		actionGoAppStoreBtn.SetActive (false);
		actionReplayBtn.SetActive (false);
		yield return new WaitForSeconds (0.3f);
		actionPanel.SetActive (true);

		yield return new WaitForSeconds (0.3f);
		actionReplayBtn.SetActive (true);

		yield return new WaitForSeconds (0.3f);
		actionGoAppStoreBtn.SetActive (true);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store";

		yield return new WaitForSeconds (1);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store (3)";

		yield return new WaitForSeconds (1);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store (2)";

		yield return new WaitForSeconds (1);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store (1)";

		yield return new WaitForSeconds (1);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store now .";

		float timing = 0.2f;
		yield return new WaitForSeconds (timing);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store now ..";

		yield return new WaitForSeconds (timing);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store now ...";

		yield return new WaitForSeconds (timing);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store now .";

		yield return new WaitForSeconds (timing);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store now ..";

		yield return new WaitForSeconds (timing);
		actionGoAppStoreBtn.GetComponentInChildren<Text> ().text = "Go to Store now ...";

		// The store opens before the container is hidden, and the tutorial-closed callback fires
		// inside OpenAppStore.
		Singleton<OGRateUs>.Instance.OpenAppStore ();
		containerPanel.SetActive(false);
		yield return null;
	}

	public void ActionGoAppStoreBtnClicked ()
	{
		// Stops the automatic countdown, so the store opens only once, from ShowRedirectText.
		StopCoroutine ("ShowActionPanel");
		StartCoroutine (ShowRedirectText ());
	}

	public void ActionReplayBtnClicked ()
	{
		StopCoroutine ("ShowActionPanel");
		// Stops the countdown and restarts the full animation from its reset state.
		ShowAnimation ();
	}

	/// <summary>
	/// Hides both buttons and cycles the dots for about 1.2 s before opening the store and hiding
	/// the container.
	/// </summary>
	IEnumerator ShowRedirectText ()
	{
		actionGoAppStoreBtn.SetActive (false);
		actionReplayBtn.SetActive (false);

		float timing = 0.2f;
		yield return new WaitForSeconds (timing);
		string storeName = "Google Play";

		actionPanelText.GetComponent<Text> ().text = string.Empty;
		actionPanelText.SetActive (true);

		timing = 0.2f;
		actionPanelText.GetComponent<Text> ().text = string.Format ("Opening {0} now .", storeName);

		yield return new WaitForSeconds (timing);
		actionPanelText.GetComponent<Text> ().text = string.Format ("Opening {0} now ..", storeName);

		yield return new WaitForSeconds (timing);
		actionPanelText.GetComponent<Text> ().text = string.Format ("Opening {0} now ...", storeName);

		yield return new WaitForSeconds (timing);
		actionPanelText.GetComponent<Text> ().text = string.Format ("Opening {0} now .", storeName);

		yield return new WaitForSeconds (timing);
		actionPanelText.GetComponent<Text> ().text = string.Format ("Opening {0} now ..", storeName);

		yield return new WaitForSeconds (timing);
		actionPanelText.GetComponent<Text> ().text = string.Format ("Opening {0} now ...", storeName);

		Singleton<OGRateUs>.Instance.OpenAppStore ();
		containerPanel.SetActive(false);
	}

}

/*
 * Shows and hides a full-page cross-sell ad with LeanTween scale tweens and passes its two button
 * presses to the OGCrossSell singleton. ShowAd clears the click guard and runs the open animation.
 * The tick button notifies the singleton once, then closes after half a second; the close button
 * notifies and closes at once. Both paths end in AnimateCloseAdImage, which hides the view and
 * clears the guard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class OGCrossSellPrefabController : MonoBehaviour
{
	private const float adImagefinalScale = 0.9f;
	
	public GameObject view;
	public GameObject darkenPanel;
	public GameObject adImage;
	public GameObject closeBtn;
	public GameObject openBtn;

	/// <summary>
	/// Blocks repeat tick taps from the first tap until the close animation ends, so
	/// TickButtonClicked runs only once per showing.
	/// </summary>
	bool isOpenClicked;
	
	void Awake()
	{
		this.view.SetActive(false);
		
		if (EventSystem.current == null)
		{
			// Make sure canvas ui touch events will work properly
			Debug.LogError("You need to have an EventSystem (GameObject) added in your scene for touches in CrossSellFullPageAdPrefab to work." +
				"Please add a EventSystem from [ Menu > GameObject > UI > Event System ] before proceeding.");
		}
	}
    
    public void SetAdImageSprite(Sprite sprite)
    {
        this.adImage.GetComponent<Image>().sprite = sprite;
    }
	
	public void ShowAd()
	{
		this.isOpenClicked = false;
		StartCoroutine(AnimateOpenAdImage());
	}

	private IEnumerator AnimateOpenAdImage()
	{
		// Starts at zero scale so that, after a 0.3 second pause behind the darkened panel, the
		// bounce tween grows the image to 0.9.
		this.adImage.transform.localScale = new Vector3(0, 0, 1);

		this.view.SetActive(true);
		this.darkenPanel.SetActive(true);
		yield return new WaitForSeconds(0.3f);
		
		float timing = 0.5f;
        LeanTween.scale(this.adImage, new Vector3(adImagefinalScale, adImagefinalScale, 1), timing).setEase(LeanTweenType.easeOutBounce); 
	}

	public void OpenButtonClicked()
	{
		if (this.isOpenClicked == false)
		{
			this.isOpenClicked = true;

			// Callbacks and Open URL
            Singleton<OGCrossSell>.Instance.TickButtonClicked();

            StartCoroutine(WaitAndCloseCanvas(0.5f));
		}
    }

    private IEnumerator WaitAndCloseCanvas(float seconds)
    {
        yield return new WaitForSeconds(seconds);

        StartCoroutine(AnimateCloseAdImage());
    }
	
	public void CloseButtonClicked()
	{
        // Callbacks
        Singleton<OGCrossSell>.Instance.CrossButtonClicked();

        StartCoroutine(AnimateCloseAdImage());
	}
	
	private IEnumerator AnimateCloseAdImage()
	{
		this.darkenPanel.SetActive(false);
		
		float timing = 0.2f;
		LeanTween.scale(this.adImage, new Vector3(0, 0, 1), timing).setEase(LeanTweenType.easeInSine); 
		yield return new WaitForSeconds(timing);
		
		// Close the ad
		this.isOpenClicked = false;		
		this.view.SetActive(false);
	}
}

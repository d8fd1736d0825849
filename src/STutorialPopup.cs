using UnityEngine;
using UnityEngine.UI;

public class STutorialPopup : OGPopupScene
{
    // -> VARIABLES
	public AudioClip m_audioButton;
    
    // -> METHODS
	
	// Use this for initialization
	void Start()
    {

	}
	
	// Update is called once per frame
	void Update()
    {
	}
	
	// Monitors the event for tapping the buttons
	
	public override void OnButtonUp (OGButton btn)
    {
		if (btn.name == "btn_play")
		{
			OGGameMgr.Instance.ShowPopup("SHomePopup");
			// Restores normal game speed when play starts from the tutorial.
			Time.timeScale = 1;

			OAudioMgr.Instance.PlaySFX( m_audioButton );
		}
	}
}

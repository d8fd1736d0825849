/*
 * Singleton that starts audio on Start and keeps a registry of popups added from
 * OGPopupScene.Awake, ignoring duplicates.
 */
using UnityEngine;
using System.Collections.Generic;

public class OGGameMgr : Singleton<OGGameMgr> {

    private List<OGPopupScene> m_popupList = new List<OGPopupScene>();

	// Use this for initialization
	void Start () {
        OAudioMgr.Instance.InitMgr();
    }

	// Update is called once per frame
	void Update () {
        
	}

    public void AddPopup(OGPopupScene popup)
    {
        if (m_popupList.Contains(popup))
            return;

        m_popupList.Add(popup);
    }

    /// <summary>
    /// Matching is by GameObject name: the match is activated and every other registered popup is
    /// deactivated.
    /// </summary>
    public void ShowPopup(string sceneName)
    {
        foreach (OGPopupScene p in m_popupList)
        {
            if (p.gameObject.name == sceneName)
            {
                p.gameObject.SetActive(true);
            }
            else
            {
                p.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Deactivates only popups with this name and leaves the others unchanged.
    /// </summary>
    public void HidePopup(string sceneName)
    {
        foreach (OGPopupScene p in m_popupList)
        {
            if (p.gameObject.name == sceneName)
            {
                p.gameObject.SetActive(false);
            }
        }
    }
}

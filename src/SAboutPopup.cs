/*
 * Calls OG.Tech hooks on enable and disable; releasing btn_play opens SHomePopup and sets the
 * character state to HOME.
 */
using System;
using UnityEngine;



public class SAboutPopup : OGPopupScene
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        OG.Tech.OGBackdoor_SettingScene_OnEnable();
    }

    public override void OnButtonUp(OGButton btn)
    {
        // Buttons are matched by name; any other name does nothing.
        if (btn.name.Equals("btn_play"))
        {
            Singleton<OGGameMgr>.Instance.ShowPopup("SHomePopup");
            SCharacter.instance.m_eState = SGAME_STATE.HOME;
        }
    }
    void OnDisable()
    {
        OG.Tech.OGBackdoor_SettingScene_OnDisable();
    }
}

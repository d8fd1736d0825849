/*
 * A scene that registers itself with OGGameMgr in Awake.
 */
using UnityEngine;

public abstract class OGPopupScene : OGGameScene
{
    void Awake()
    {
        OGGameMgr.Instance.AddPopup(this);
    }
}

/*
 * Base scene receiving button down and up events; both do nothing unless overridden.
 */
using UnityEngine;

public abstract class OGGameScene : MonoBehaviour 
{
    public virtual void OnButtonDown(OGButton button) { }
    public virtual void OnButtonUp(OGButton button) { }
}

using UnityEngine;
using UnityEngine.EventSystems;              // required for 4.6 UI pointer events
using UnityEngine.UI;

[ExecuteInEditMode]
[RequireComponent( typeof(UnityEngine.EventSystems.EventTrigger) )]
[RequireComponent(typeof(Button))]
public class OGButton : MonoBehaviour, IPointerDownHandler {
	
	public AudioClip		m_audioSFX;

	// Reference the root scene - we pass events up to it
	private OGGameScene		m_buttonRootScene;
	void Start()
	{
		// OGGameScene must sit on the root object.
		m_buttonRootScene = base.transform.root.GetComponent<OGGameScene>();

		// Release goes through onClick, so it fires only when the pointer is let go over the
		// button.
		GetComponent<Button>().onClick.AddListener(() => 
		{
			m_buttonRootScene.OnButtonUp(this);
		});
	}

	public void OnPointerDown(PointerEventData data)
	{
		m_buttonRootScene.OnButtonDown(this);

		if (m_audioSFX != null)
		{
			Singleton<OAudioMgr>.Instance.PlaySFX(m_audioSFX, false);
		}
	}
}

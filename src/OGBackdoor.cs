using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The debug panel: a knob, shown in a development build, opens a panel whose rows the subscribers of
/// onShowBackdoorDelegate add each time it opens.
/// </summary>
public class OGBackdoor : Singleton<OGBackdoor>, IOGBackdoor
{
	#region Declarations

	public delegate void OnShowBackdoorDelegate();
	public OnShowBackdoorDelegate onShowBackdoorDelegate { get; set; }

	private bool m_logEnabled;
	private GameObject m_knob;
	private OGBackdoorPanelController m_panel;

	public bool LogEnabled
	{
		get { return m_logEnabled; }
		set { m_logEnabled = value; }
	}

	#endregion

	#region MonoBehavior Cycles

	private void Start()
	{
		// Scenes that only subscribe still get the panel, with the default knob, by the first frame.
		if (m_panel == null)
		{
			Init();
		}
	}

	#endregion

	#region OGBackdoorInterface

	public void Init(bool displayKnobInBottom = true)
	{
		if (m_panel == null)
		{
			m_panel = Singleton<OGTechMgr>.Instance.InstantiatePrefab("OGBackdoorPanel").GetComponent<OGBackdoorPanelController>();
			m_panel.m_closeButton.onClick.AddListener(HidePanel);

			m_knob = new GameObject("OGBackdoorKnob");
			m_knob.AddComponent<Image>();
			m_knob.AddComponent<Button>().onClick.AddListener(ShowPanel);
			DontDestroyOnLoad(m_knob);
		}

		m_panel.gameObject.SetActive(false);
		m_knob.transform.localPosition = displayKnobInBottom
			? new Vector3(0, 40 - Screen.height / 2f, 0)
			: new Vector3(40 - Screen.width / 2f, 0, 0);
		m_knob.SetActive(Debug.isDebugBuild);

		if (m_logEnabled)
		{
			Debug.Log("[OGBackdoor] Init Successful!\n");
		}
	}

	public void AddTitle(string label)
	{
		m_panel.AddTitle(label);
	}

	public void AddButton(string label, OGBackdoorPanelController.OnClickEvent onClickMethod)
	{
		m_panel.AddButton(label, onClickMethod);
	}

	public void AddSpacing()
	{
		m_panel.AddSpacing();
	}

	public void ShowKnob()
	{
		m_knob.SetActive(true);
	}

	public void HideKnob()
	{
		m_knob.SetActive(false);
	}

	/// <summary>
	/// The status line that OGUtil.SendStatusToBackdoor writes.
	/// </summary>
	public void SetStatus(string status)
	{
		if (m_panel != null)
		{
			m_panel.m_textStatus.text = status;
		}
	}

	#endregion

	#region Panel

	private void ShowPanel()
	{
		m_panel.ClearRows();

		if (onShowBackdoorDelegate != null)
		{
			onShowBackdoorDelegate();
		}

		m_panel.gameObject.SetActive(true);
	}

	private void HidePanel()
	{
		m_panel.gameObject.SetActive(false);
	}

	#endregion
}

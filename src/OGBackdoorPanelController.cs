using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The component of the backdoor panel prefab: its rows in the order added (titles, buttons and
/// spacings) and its status line.
/// </summary>
public class OGBackdoorPanelController : MonoBehaviour
{
	public delegate void OnClickEvent();

	public Transform m_content;
	public Text m_textStatus;
	public Button m_closeButton;

	public void AddTitle(string label)
	{
		AddRow(label).AddComponent<Text>().text = label;
	}

	public void AddButton(string label, OnClickEvent onClickMethod)
	{
		GameObject row = AddRow(label);
		row.AddComponent<Text>().text = label;
		row.AddComponent<Button>().onClick.AddListener(() => onClickMethod());
	}

	public void AddSpacing()
	{
		AddRow("Spacing");
	}

	public void ClearRows()
	{
		foreach (Transform row in m_content)
		{
			Destroy(row.gameObject);
		}
	}

	private GameObject AddRow(string rowName)
	{
		GameObject row = new GameObject(rowName);
		row.transform.SetParent(m_content, false);
		return row;
	}
}

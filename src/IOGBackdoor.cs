public interface IOGBackdoor
{
	/// <summary>
	/// Initialize the OGBackdoor
	/// </summary>
	/// <param name="displayKnobInBottom">If true, display the knob in the bottom, else display it in the middle of the left edge.</param>
	void Init(bool displayKnobInBottom = true);
	bool LogEnabled { get; set; }
	/// <summary>
	/// onClickMethod uses the panel controller's OnClickEvent delegate type, not a delegate
	/// declared on OGBackdoor.
	/// </summary>
	void AddButton(string label, OGBackdoorPanelController.OnClickEvent onClickMethod);
	void AddTitle(string label);
	void AddSpacing();
	void ShowKnob();
	void HideKnob();
	/// <summary>
	/// Event invoked every time the backdoor is shown.
	/// </summary>
	OGBackdoor.OnShowBackdoorDelegate onShowBackdoorDelegate { get; }
}

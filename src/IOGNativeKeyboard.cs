/*
 * Declares opening a native keyboard with starting text and a done callback; its optional settings
 * default to autocorrected, single-line, non-secure input.
 */
using UnityEngine;

public interface IOGNativeKeyboard
{
	void OpenKeyboard(
		string text,
		OGNativeKeyboard.OnKeyboardDoneEvent onKeyboardDoneEvent,
		TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
		bool autocorrection = true,
		bool multiline = false,
		bool secure = false,
		bool alert = false,
		string textPlaceholder = "");
}

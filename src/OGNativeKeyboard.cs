using UnityEngine;

public class OGNativeKeyboard : Singleton<OGNativeKeyboard>, IOGNativeKeyboard
{
    #region Declarations
    public delegate void OnKeyboardDoneEvent(string text);

    private OnKeyboardDoneEvent m_onKeyboardDoneEvent;
    private TouchScreenKeyboard m_keyboard;
    #endregion

    #region OGNativeKeyboardInterface
    public void OpenKeyboard(string text, OnKeyboardDoneEvent onKeyboardDoneEvent, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default,
        bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false,
        string textPlaceholder = "")
    {
        this.m_onKeyboardDoneEvent = onKeyboardDoneEvent;
#if !UNITY_EDITOR
        m_keyboard = TouchScreenKeyboard.Open(text, keyboardType, autocorrection, multiline, secure, alert, textPlaceholder);
#endif
    }
    #endregion

    #region MonoBehavior Cycles
    void Update()
    {
#if !UNITY_EDITOR
        if (null != m_keyboard && m_keyboard.done)
        {
            string text = m_keyboard.text;
            m_keyboard = null;

            if (m_onKeyboardDoneEvent != null)
            {
                m_onKeyboardDoneEvent(text);
                m_onKeyboardDoneEvent = null;
            }
        }
#endif
    }
    #endregion

    #region Player Interface
    public void _ShowKeyboard()
    {
#if !UNITY_EDITOR
        OpenKeyboard("Prefilled Text", _BackdoorSample_OnKeyboardDone);
#endif
    }
    #endregion

    #region Callbacks
    void _BackdoorSample_OnKeyboardDone(string text)
    {
        Debug.LogFormat("<<<<< [CALLBACK] OGNativeHelperSample :: OnKeyboardDone callback received\n" +
            "Text=[{0}]\n\n",
            text);
    }
    #endregion
}

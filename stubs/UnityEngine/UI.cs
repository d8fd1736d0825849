// Stand-in for the Unity engine's UI: images, texts, buttons and scroll views, the event system and the
// pointer-down handler that a UI tap reaches, and the scene-management namespace the scripts name.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		Sprite m_overrideSprite;

		public Sprite overrideSprite
		{
			get { return m_overrideSprite != null ? m_overrideSprite : sprite; }
			set { m_overrideSprite = value; }
		}

		internal override string Describe() { return "image=" + Driver.Name(overrideSprite) + Driver.Format(color); }
	}

	public class Text : Graphic
	{
		public string text = "";
		public TextAnchor alignment;

		internal override string Describe() { return "text=\"" + text + "\"" + Driver.Format(color); }
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			internal readonly List<Action> m_listeners = new List<Action>();
			public void AddListener(Action call) { m_listeners.Add(call); }
			public void Invoke() { foreach (Action call in m_listeners.ToArray()) Driver.Guard(call); }
		}
	}

	public class ScrollRect : Behaviour
	{
		/// <summary>
		/// Unity halts the scroll view's inertial motion here. There is no scrolling in this stub,
		/// so the call does nothing.
		/// </summary>
		public void StopMovement() { }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		public int pixelDragThreshold = 10;

		void OnEnable() { current = this; }
	}

	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public class EventTrigger : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement { }

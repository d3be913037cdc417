// Stand-in for the Unity engine: the UI components (UnityEngine.UI) and the UnityEvent that Button uses.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	/// <summary>
	/// A list of listeners called in the order they were added. Listeners added from code are not
	/// part of the object's saved state, so a clone made by Instantiate starts with none.
	/// </summary>
	public class UnityEvent : ICloneable
	{
		private List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			listeners.Remove(call);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) {
				call();
			}
		}

		object ICloneable.Clone()
		{
			return Activator.CreateInstance(GetType());
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public abstract class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		private string m_Text = string.Empty;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}
	}

	public class Image : Graphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		private float m_FillAmount = 1f;

		public Sprite sprite { get; set; }

		public Type type { get; set; } = Type.Simple;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			onClick.Invoke();
		}
	}

	public class InputField : MonoBehaviour, IPointerClickHandler
	{
		private static InputField s_Focused;

		/// <summary>
		/// The input field that has the keyboard focus (the console player's `type` writes to it);
		/// null when there is none or it is no longer active and enabled.
		/// </summary>
		internal static InputField focused
		{
			get { return s_Focused != null && s_Focused.isActiveAndEnabled ? s_Focused : null; }
			set { s_Focused = value; }
		}

		private string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public void Select()
		{
			focused = this;
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			Select();
		}
	}

	public class Slider : MonoBehaviour
	{
		private float m_Value;

		/// <summary>Kept within the default range 0 to 1.</summary>
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp01(value); }
		}
	}

	public class Toggle : MonoBehaviour, IPointerClickHandler
	{
		public bool isOn { get; set; }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			isOn = !isOn;
		}
	}
}

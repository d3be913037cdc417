// Stand-in for the Unity engine: the pointer event interfaces (UnityEngine.EventSystems) that the console player calls.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public class PointerEventData
	{
		public enum InputButton
		{
			Left,
			Right,
			Middle
		}

		/// <summary>Screen position of the pointer.</summary>
		public Vector2 position { get; set; }

		public InputButton button { get; set; }

		/// <summary>The objects under the pointer: the one it is over and its parents.</summary>
		public List<GameObject> hovered = new List<GameObject>();

		internal PointerEventData()
		{
		}
	}
}

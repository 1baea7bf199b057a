// Stand-in for the Unity engine (not Unity itself): the UI components, events and pointer handlers
// that the scripts use. They hold their values; a host's click reaches IPointerClickHandlers.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }
		public void Invoke() { foreach (var listener in listeners.ToArray()) listener(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData { }

	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface ISubmitHandler
	{
		void OnSubmit(BaseEventData eventData);
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		static Material defaultGraphicMaterial;
		Material materialValue;

		public Color color = Color.white;
		/// <summary>The alpha that the last CrossFadeAlpha asked for.</summary>
		public float crossFadeAlpha { get; private set; } = 1;

		public Material defaultMaterial { get { return defaultGraphicMaterial ?? (defaultGraphicMaterial = new Material(null) { name = "Default UI Material" }); } }
		public Material material { get { return materialValue ?? defaultMaterial; } set { materialValue = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>
		/// Only records the target alpha. Color is left unchanged and no fade runs, unlike Unity,
		/// which fades the rendered alpha over the duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { crossFadeAlpha = alpha; }
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public class Image : Graphic { }

	public class Button : MonoBehaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && interactable) onClick.Invoke();
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		public Vector2 velocity;

		public void StopMovement() { velocity = Vector2.zero; }
	}

	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public TextAnchor childAlignment;
		public bool childForceExpandWidth, childForceExpandHeight;
	}
}

// Stand-in for Unity's UI (UnityEngine.UI), events (UnityEngine.Events) and event-system interfaces
// (UnityEngine.EventSystems), with the pinch-gesture module's IPinchHandler and PinchRotateEventData.
// Not Unity itself: only the members the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events {
	public delegate void UnityAction ();
	public delegate void UnityAction<T0> (T0 arg0);

	public abstract class UnityEventBase {
		internal List<Delegate> listeners = new List<Delegate> ();

		// The copy in an instantiated hierarchy: listeners on objects of that hierarchy go to their copies.
		internal UnityEventBase CopyFor (Dictionary<Object, Object> map) {
			var copy = (UnityEventBase)MemberwiseClone ();
			copy.listeners = listeners.Select (d => d.Target is Object o && map.TryGetValue (o, out var c)
				? Delegate.CreateDelegate (d.GetType (), c, d.Method) : d).ToList ();
			return copy;
		}
	}

	// Invoke runs over the listeners as they were when it began.
	public class UnityEvent : UnityEventBase {
		public void AddListener (UnityAction call) { listeners.Add (call); }
		public void RemoveListener (UnityAction call) { listeners.RemoveAll (d => d.Equals (call)); }
		public void Invoke () {
			foreach (UnityAction call in listeners.ToArray ())
				call ();
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void AddListener (UnityAction<T0> call) { listeners.Add (call); }
		public void Invoke (T0 arg0) {
			foreach (UnityAction<T0> call in listeners.ToArray ())
				call (arg0);
		}
	}
}

namespace UnityEngine.UI {
	using UnityEngine.EventSystems;

	[RequireComponent (typeof (RectTransform))]
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text;
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class RawImage : Graphic {
		public Texture texture;
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent : Events.UnityEvent {
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		public bool interactable = true;
		[SerializeField] Image m_image;
		// The button's graphic: the Image on its object unless another is set.
		public Image image { get { return m_image ? m_image : (m_image = GetComponent<Image> ()); } set { m_image = value; } }

		/// <summary>A tap: does nothing on a button that is not interactable or not active.</summary>
		public void OnPointerClick (PointerEventData eventData = null) {
			if (interactable && isActiveAndEnabled)
				onClick.Invoke ();
		}
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {
		public Vector2 delta;
	}

	public interface IBeginDragHandler {
		void OnBeginDrag (PointerEventData eventData);
	}

	public interface IDragHandler {
		void OnDrag (PointerEventData eventData);
	}

	public interface IEndDragHandler {
		void OnEndDrag (PointerEventData eventData);
	}

	// The pinch-gesture module's event: the change of the distance between the two fingers, in pixels.
	public class PinchRotateEventData {
		public float delta;
	}

	public interface IPinchHandler {
		void OnPinch (PinchRotateEventData eventData);
	}
}

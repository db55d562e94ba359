// Stand-in for Unity's UI, pointer events and ad service (not the real engine or service): the UI parts
// keep what is set on them, and the host delivers pointer events.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		float current;
		public float minValue, maxValue = 1;

		public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public int pointerId;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData data); }

	public interface IPointerUpHandler { void OnPointerUp(PointerEventData data); }

	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData data); }
}

namespace UnityEngine.Advertisements
{
	// No ad is fetched: showing one says so on the output.
	public static class Advertisement
	{
		public static void Show() { Debug.Log("An ad was shown"); }
	}
}

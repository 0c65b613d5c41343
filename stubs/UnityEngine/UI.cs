// Stand-in for the Unity engine's UI and event types (UnityEngine.UI, UnityEngine.Events) and the
// UnityEngine.Serialization namespace. They keep the state that the start shows.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { public Color color = Color.white; }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public float fillAmount = 1; }
    public class Scrollbar : Behaviour { public float value; }
    public class VerticalLayoutGroup : Component { }
    public class ContentSizeFitter : Component { }
    public class ToggleGroup : Component { }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.Serialization
{
    // Imported by a script; nothing in it is used.
    internal class FormerlySerializedAsAttribute : System.Attribute { }
}

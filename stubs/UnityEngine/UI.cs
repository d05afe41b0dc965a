// Stand-in for the Unity engine's UI: components that keep what the scripts set, for the host to show.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    // Toggles in one group: ticking one turns the others off.
    public class ToggleGroup : Behaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Behaviour
    {
        ToggleGroup inGroup;
        bool on;
        public ToggleGroup group
        {
            get => inGroup;
            set
            {
                inGroup = value;
                // Setting null throws here, while Unity accepts null to leave a group.
                value.toggles.Add(this);
            }
        }
        public bool isOn
        {
            get => on;
            set
            {
                // No onValueChanged event is raised here, unlike Unity's Toggle.
                on = value;
                foreach (Toggle other in value && inGroup != null ? inGroup.toggles : new List<Toggle>())
                {
                    other.on = other == this;
                }
            }
        }
    }

    public class Slider : Behaviour
    {
        float v;
        public float value { get => v; set => v = Mathf.Clamp01(value); }
    }

    public class ScrollRect : Behaviour
    {
        public float horizontalNormalizedPosition;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

// Stand-in for Unity's UI packages (UnityEngine.UI, UnityEngine.Events, TextMeshPro, the DuloGames UI
// tab and the UI Extensions reorderable list): only the members that the project calls.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            _listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            _listeners.Remove(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in _listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }

        public Sprite sprite;
        public Type type;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        public Graphic graphic;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool _is_on;

        public bool isOn
        {
            get { return _is_on; }
            set
            {
                if (_is_on == value)
                    return;
                _is_on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public float scrollSensitivity = 1.0f;
        public Vector2 normalizedPosition;
    }
}

namespace UnityEngine.UI.Extensions.ReorderableList
{
    public struct ReorderableListEventStruct
    {
        public int FromIndex;
        public int ToIndex;
    }
}

namespace DuloGames.UI
{
    public class UITab : Toggle
    {
    }
}

namespace TMPro
{
    public enum TextAlignmentOptions { MidlineLeft }

    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize;
        public TextAlignmentOptions alignment;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        /// <summary>
        /// Setting text raises no event here, unlike TMP_InputField, which sends onValueChanged.
        /// </summary>
        public string text = "";
    }

    public class TMP_Dropdown : Selectable
    {
        /// <summary>
        /// A plain field: unlike TMP_Dropdown, setting value sends no onValueChanged.
        /// </summary>
        public int value;
    }
}

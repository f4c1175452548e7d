/*
 * A row of a macro's step list: it shows a step's type name and value, and it reports duplicate,
 * delete and value edits through static actions keyed by the row's position. The position is
 * cached from the sibling index on enable. It must be refreshed through
 * event_onChangeMacroSingleEntryOrder whenever rows move, or later events carry a stale index.
 */
using System;
using TMPro;
using UnityEngine;

namespace EVVOTIA.Controllers
{
    // a row of the macro's step list
    public class MacroSingleEntry : MonoBehaviour
    {
        public const int TYPE_KEY_DOWN = 0;
        public const int TYPE_KEY_UP = 1;
        public const int TYPE_SCROLL = 2;
        public const int TYPE_DELAY = 3;

        /// <summary>
        /// Indexed by the TYPE_ constants, so func_setType(2) shows "Scroll"; a type outside 0 to 3
        /// throws IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] _type_names = { "Key Down", "Key Up", "Scroll", "Delay" };

        public static Action<int> OnDelete;
        public static Action<int> OnDuplicate;
        public static Action<int, string> OnChanged;

        public TextMeshProUGUI _txt_type;
        public TMP_InputField _input_value;
        private int _index;

        private void OnEnable()
        {
            event_onChangeMacroSingleEntryOrder();
        }

        public void event_onChangeMacroSingleEntryOrder()
        {
            _index = transform.GetSiblingIndex();
        }

        public void func_setType(int type)
        {
            _txt_type.text = _type_names[type];
        }

        public void func_setKeyboardKey(KeyCode key)
        {
            _input_value.text = key.ToString();
        }

        public void func_setMouseScroll(int amount)
        {
            _input_value.text = amount.ToString();
        }

        public void func_setDelay(int delay)
        {
            _input_value.text = delay.ToString();
        }

        public void event_onClickDuplicate()
        {
            OnDuplicate?.Invoke(_index);
        }

        public void event_onClickDelete()
        {
            OnDelete?.Invoke(_index);
            GameObject.Destroy(gameObject);
        }

        public void event_onEndEditValue(string value)
        {
            OnChanged?.Invoke(_index, value);
        }
    }
}

/*
 * A row of the macro list that keeps its macro's id and turns clicks and name edits into static
 * actions carrying that id, so listeners do the work. View passes the row itself rather than the
 * id. Delete raises OnDelete before scheduling its own GameObject for destruction, so listeners
 * run while the row still exists.
 */
using System;
using TMPro;
using UnityEngine;

namespace EVVOTIA.Controllers
{
    // a row of the macro list
    public class MacroEntry : MonoBehaviour
    {
        public static Action<MacroEntry> OnView;
        public static Action<int> OnDuplicate;
        public static Action<int> OnDelete;
        public static Action<int, string> OnChangeMacroName;

        public int _macro_id;
        public TMP_InputField _txt_macro_name;

        public void func_setMacroId(int macroId, string macroName)
        {
            _macro_id = macroId;
            _txt_macro_name.text = macroName;
        }

        public void event_onClickView()
        {
            OnView?.Invoke(this);
        }

        public void event_onClickDuplicate()
        {
            OnDuplicate?.Invoke(_macro_id);
        }

        public void event_onClickDelete()
        {
            OnDelete?.Invoke(_macro_id);
            GameObject.Destroy(gameObject);
        }

        public void event_onEndEditMacroName(string macroName)
        {
            OnChangeMacroName?.Invoke(_macro_id, macroName);
        }
    }
}

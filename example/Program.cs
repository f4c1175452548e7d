// The start: builds the macro panel as its Unity scene would, then plays a user's actions read from
// standard input, one a line, and prints what the panel shows and the profile file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DuloGames.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ReorderableList;
using EVVOTIA.Controllers;
using EVVOTIA.Managers;

namespace EVVOTIA.Example
{
    public static class Program
    {
        /// <summary>
        /// Every input line, even one that fails, is followed by 0.2 seconds of simulated frames,
        /// so Update polling, due Invoke calls and deferred Destroy calls settle before the next
        /// action is read.
        /// </summary>
        public static void Main()
        {
            MacroController controller = func_buildScene();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    func_act(controller, line);
                }
                catch (Exception e)
                {
                    // A bad action only prints its message, so one mistyped line does not end the
                    // run.
                    Console.WriteLine("error: " + e.Message);
                }
                Player.func_run(0.2f);
            }

            // Runs once input ends; the frames after the last action have already removed
            // destroyed rows, so only live rows are described.
            foreach (string shown in func_describe(controller))
            {
                Console.WriteLine(shown);
            }
            // The file is read back from disk, so this shows what was last saved, not unsaved
            // changes held in ProfileManager._activeProfile.
            string path = Manager.func_getProfilePath();
            Console.WriteLine(File.Exists(path) ? File.ReadAllText(path) : "no profile file");
        }

        // the scene: a Manager, an InputController and the macro panel, shown
        public static MacroController func_buildScene()
        {
            Transform canvas = new GameObject("Canvas").transform;
            // The canvas is active, so Manager wakes the moment it is added, and its Awake loads
            // the profile before the panel is built.
            func_child("Manager", canvas).AddComponent<Manager>();
            func_child("InputController", canvas).AddComponent<InputController>();
            GameObject prefabs = func_child("Prefabs", canvas);
            // Inactive, so the behaviours on the row templates built under it are never woken;
            // they serve only as the controller's prefabs.
            prefabs.SetActive(false);

            GameObject panel = func_child("MacroPanel", canvas);
            // Inactive while its fields are filled in, so MacroController gets no Awake or
            // OnEnable until the SetActive(true) at the end, when every reference is set.
            panel.SetActive(false);
            MacroController controller = panel.AddComponent<MacroController>();

            MacroEntry macroEntry = func_child("MacroEntry", prefabs.transform).AddComponent<MacroEntry>();
            macroEntry._txt_macro_name = func_child("Name", macroEntry.transform).AddComponent<TMP_InputField>();
            controller._prefab_macro_entry = macroEntry.gameObject;
            MacroSingleEntry singleEntry = func_child("MacroSingleEntry", prefabs.transform).AddComponent<MacroSingleEntry>();
            singleEntry._txt_type = func_child("Type", singleEntry.transform).AddComponent<TextMeshProUGUI>();
            singleEntry._input_value = func_child("Value", singleEntry.transform).AddComponent<TMP_InputField>();
            controller._prefab_macro_single_entry = singleEntry.gameObject;

            controller._tab_general = func_child("TabGeneral", panel.transform).AddComponent<UITab>();
            controller._macro_entry_list = func_child("MacroList", panel.transform).transform;
            controller._tab_record = func_child("TabRecord", panel.transform).AddComponent<UITab>();
            controller._panel_recording = func_child("PanelRecording", panel.transform);
            controller._scrollview_macro = func_child("ScrollView", panel.transform).AddComponent<ScrollRect>();
            controller._macro_single_entry_list = func_child("StepList", controller._scrollview_macro.transform).transform;
            controller._txt_active_macro_id = func_child("ActiveMacro", panel.transform).AddComponent<TextMeshProUGUI>();
            controller._txt_macro_recording = func_child("Recording", controller._panel_recording.transform).AddComponent<TextMeshProUGUI>();
            controller._tog_record_macro = func_child("RecordToggle", panel.transform).AddComponent<Toggle>();
            // Wired as a scene would be: setting isOn to a new value calls func_record with it,
            // and setting the value it already has calls nothing.
            controller._tog_record_macro.onValueChanged.AddListener(controller.func_record);

            controller._dropdown_new_entry_mode = func_child("NewEntryMode", panel.transform).AddComponent<TMP_Dropdown>();
            controller._input_new_entry_key = func_child("Key", func_child("KeyRow", panel.transform).transform).AddComponent<TMP_InputField>();
            controller._input_new_entry_scroll = func_child("Scroll", func_child("ScrollRow", panel.transform).transform).AddComponent<TMP_InputField>();
            controller._input_new_entry_delay = func_child("Delay", func_child("DelayRow", panel.transform).transform).AddComponent<TMP_InputField>();
            controller._button_new_single_entry = func_child("AddButton", panel.transform).AddComponent<Button>();

            panel.SetActive(true);
            return controller;
        }

        /// <summary>
        /// SetParent refreshes activity, so a child of an active parent is live at once and
        /// behaviours added to it wake immediately.
        /// </summary>
        private static GameObject func_child(string name, Transform parent)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent, false);
            return child;
        }

        // one user's action, as the README's table gives it
        public static void func_act(MacroController controller, string line)
        {
            // Splits into at most three parts, so the last keeps its spaces: "rename 0 My macro"
            // gives arg "0" and text "My macro". An empty line leaves words[0] empty and falls to
            // the default case.
            string[] words = line.Split(' ', 3);
            string arg = words.Length > 1 ? words[1] : "";
            string text = words.Length > 2 ? words[2] : "";
            switch (words[0])
            {
                case "new": controller.func_createMacro(); break;
                // Rows are picked by position, so "view 1" clicks the second row of the macro
                // list.
                case "view": func_row<MacroEntry>(controller._macro_entry_list, arg).event_onClickView(); break;
                case "copy": func_row<MacroEntry>(controller._macro_entry_list, arg).event_onClickDuplicate(); break;
                case "delete": func_row<MacroEntry>(controller._macro_entry_list, arg).event_onClickDelete(); break;
                case "rename":
                    {
                        MacroEntry macroEntry = func_row<MacroEntry>(controller._macro_entry_list, arg);
                        // The field is set before the end-edit handler runs, as when a user types,
                        // so the row already shows the new name when the event fires.
                        macroEntry._txt_macro_name.text = text;
                        macroEntry.event_onEndEditMacroName(text);
                    }
                    break;
                // Any argument other than "on" turns it off.
                case "record": controller._tog_record_macro.isOn = arg == "on"; break;
                case "mouse": controller._tog_record_mouse_buttons.isOn = arg == "on"; break;
                // Key names follow KeyCode and match case; Enum.Parse also takes a number, so
                // "down 97" is A. The key counts only in the first frame that follows, since input
                // is cleared after each frame.
                case "down": Input.func_setKey(Enum.Parse<KeyCode>(arg), true); break;
                case "up": Input.func_setKey(Enum.Parse<KeyCode>(arg), false); break;
                case "scroll": Input.func_scroll(float.Parse(arg)); break;
                // Only real time passes: no frames run and Time.unscaledTime does not move during
                // the sleep.
                case "wait": Thread.Sleep(int.Parse(arg)); break;
                case "mode":
                    // The dropdown value and its handler are set separately, because setting value
                    // raises no change event here.
                    controller._dropdown_new_entry_mode.value = int.Parse(arg);
                    controller.func_changeNewSingleEntryMode(int.Parse(arg));
                    break;
                case "key": controller._input_new_entry_key.text = arg; break;
                case "amount": controller._input_new_entry_scroll.text = arg; break;
                case "delay": controller._input_new_entry_delay.text = arg; break;
                case "add": controller.func_newSingleEntryManual(); break;
                case "step-copy": func_row<MacroSingleEntry>(controller._macro_single_entry_list, arg).event_onClickDuplicate(); break;
                case "step-delete": func_row<MacroSingleEntry>(controller._macro_single_entry_list, arg).event_onClickDelete(); break;
                case "step-edit":
                    {
                        MacroSingleEntry singleEntry = func_row<MacroSingleEntry>(controller._macro_single_entry_list, arg);
                        singleEntry._input_value.text = text;
                        singleEntry.event_onEndEditValue(text);
                    }
                    break;
                // Plays a drag in the reorderable list: the drag event, then the row moved, then
                // the drop. "move 0 2" on rows a, b, c removes a and inserts it at index 2, giving
                // b, c, a.
                case "move":
                    {
                        ReorderableListEventStruct e = new ReorderableListEventStruct { FromIndex = int.Parse(arg), ToIndex = int.Parse(text) };
                        controller.event_onDragSingleEntry(e);
                        controller._macro_single_entry_list.GetChild(e.FromIndex).SetSiblingIndex(e.ToIndex);
                        controller.event_onDropSingleEntry(e);
                    }
                    break;
                case "clear": controller.func_deleteAllSingleEntries(); break;
                // Deactivating the panel sends OnDisable to its live behaviours, rows included;
                // "open" sends OnEnable again but not Awake.
                case "close": controller.gameObject.SetActive(false); break;
                case "open": controller.gameObject.SetActive(true); break;
                default: throw new ArgumentException("unknown action: " + line);
            }
        }

        private static T func_row<T>(Transform list, string index)
        {
            // A non-numeric index throws FormatException and one past the list throws
            // ArgumentOutOfRangeException, both caught in Main; a row without T gives null, so the
            // caller's next call throws.
            return list.GetChild(int.Parse(index)).GetComponent<T>();
        }

        // what the panel shows: the active-macro and recording labels, the macro rows, the step rows
        public static List<string> func_describe(MacroController controller)
        {
            List<string> shown = new List<string> { controller._txt_active_macro_id.text, controller._txt_macro_recording.text };
            foreach (Transform row in controller._macro_entry_list)
            {
                shown.Add("macro: " + row.GetComponent<MacroEntry>()._txt_macro_name.text);
            }
            foreach (Transform row in controller._macro_single_entry_list)
            {
                MacroSingleEntry singleEntry = row.GetComponent<MacroSingleEntry>();
                // The type label and the value field are joined by a space, as in "step: Key Down
                // A".
                shown.Add("step: " + singleEntry._txt_type.text + " " + singleEntry._input_value.text);
            }
            return shown;
        }
    }
}

using DuloGames.UI;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.ReorderableList;
using EVVOTIA.DataStructure;
using EVVOTIA.Managers;

namespace EVVOTIA.Controllers
{
    public class MacroController : MonoBehaviour
    {
        [Header("General Panel")]
        public UITab _tab_general;
        public GameObject _prefab_macro_entry;
        public Transform _macro_entry_list;

        [Header("Recording Panel")]
        public UITab _tab_record;
        public GameObject _panel_recording;
        public GameObject _prefab_macro_single_entry;
        public Transform _macro_single_entry_list;
        public TextMeshProUGUI _txt_active_macro_id;
        public Toggle _tog_record_macro;
        public Toggle _tog_record_mouse_buttons;
        public ScrollRect _scrollview_macro;
        private MacroEntry _activeMacro;
        private bool	_grabbedSingleEntry;
        private bool	_record;
        private bool _recordMouseButtons;
        private float _ignoreMouseButtonsUntilTime;
        public TextMeshProUGUI _txt_macro_recording;
        private KeyCode _lastKeyCode;
        private Stopwatch stopwatch;
        private MacroDataHelper macroDataHelper;

        public void func_record(bool record)
        {
            _record = record;
            _button_new_single_entry.interactable = !record;
            _scrollview_macro.scrollSensitivity = record ? 0.0f : 45.0f;
            if (record)
            {
                macroDataHelper = new MacroDataHelper();
                stopwatch.Reset();

                if (_macro_single_entry_list.childCount + macroDataHelper.GetCount() >= 500)
                {
                    _txt_macro_recording.text = "Macro Recording In Progress...\n Limit Reached - Macro Recording Stopped";
                }
                else
                {
                    _txt_macro_recording.text = "Macro Recording In Progress...";
                }
            }
            else
            {
                func_updateEntriesUIAfterRecordStop();
            }
        }

        public void func_recordMouseButtons(bool recordMouseButtons)
        {
            _recordMouseButtons = recordMouseButtons;
        }

        private void func_ensureRecordMouseButtonsToggle()
        {
            if (_tog_record_mouse_buttons != null)
            {
                _tog_record_mouse_buttons.onValueChanged.RemoveListener(func_recordMouseButtons);
                _tog_record_mouse_buttons.onValueChanged.AddListener(func_recordMouseButtons);
                return;
            }

            if (_panel_recording == null)
            {
                return;
            }

            GameObject toggleObj = new GameObject("tog_record_mouse_buttons", typeof(RectTransform), typeof(Toggle), typeof(Image));
            toggleObj.transform.SetParent(_panel_recording.transform, false);

            RectTransform toggleRect = toggleObj.GetComponent<RectTransform>();
            toggleRect.anchorMin = new Vector2(0.0f, 1.0f);
            toggleRect.anchorMax = new Vector2(0.0f, 1.0f);
            toggleRect.pivot = new Vector2(0.0f, 1.0f);
            toggleRect.anchoredPosition = new Vector2(25.0f, -95.0f);
            toggleRect.sizeDelta = new Vector2(260.0f, 30.0f);

            Image toggleImage = toggleObj.GetComponent<Image>();
            toggleImage.sprite = Resources.GetBuiltinResource<Sprite>("UI/Skin/Background.psd");
            toggleImage.type = Image.Type.Sliced;
            toggleImage.color = new Color(0.0f, 0.0f, 0.0f, 0.35f);

            Toggle toggle = toggleObj.GetComponent<Toggle>();
            toggle.targetGraphic = toggleImage;
            toggle.isOn = _recordMouseButtons;

            GameObject checkmarkObj = new GameObject("Checkmark", typeof(RectTransform), typeof(Image));
            checkmarkObj.transform.SetParent(toggleObj.transform, false);

            RectTransform checkmarkRect = checkmarkObj.GetComponent<RectTransform>();
            checkmarkRect.anchorMin = new Vector2(0.0f, 0.5f);
            checkmarkRect.anchorMax = new Vector2(0.0f, 0.5f);
            checkmarkRect.pivot = new Vector2(0.0f, 0.5f);
            checkmarkRect.anchoredPosition = new Vector2(8.0f, 0.0f);
            checkmarkRect.sizeDelta = new Vector2(18.0f, 18.0f);

            Image checkmarkImage = checkmarkObj.GetComponent<Image>();
            checkmarkImage.sprite = Resources.GetBuiltinResource<Sprite>("UI/Skin/Checkmark.psd");
            checkmarkImage.color = new Color(0.9254902f, 0.47058824f, 0.105882354f, 1.0f);
            checkmarkImage.raycastTarget = false;
            toggle.graphic = checkmarkImage;

            GameObject labelObj = new GameObject("Label", typeof(RectTransform), typeof(TextMeshProUGUI));
            labelObj.transform.SetParent(toggleObj.transform, false);

            RectTransform labelRect = labelObj.GetComponent<RectTransform>();
            labelRect.anchorMin = new Vector2(0.0f, 0.0f);
            labelRect.anchorMax = new Vector2(1.0f, 1.0f);
            labelRect.offsetMin = new Vector2(34.0f, 0.0f);
            labelRect.offsetMax = new Vector2(0.0f, 0.0f);

            TextMeshProUGUI label = labelObj.GetComponent<TextMeshProUGUI>();
            label.raycastTarget = false;
            label.text = "Record mouse buttons";
            label.fontSize = 18.0f;
            label.alignment = TextAlignmentOptions.MidlineLeft;
            label.color = Color.white;

            toggle.onValueChanged.AddListener(func_recordMouseButtons);

            _tog_record_mouse_buttons = toggle;
        }
    
        public void event_onDragSingleEntry(ReorderableListEventStruct e)
        {
            _grabbedSingleEntry = true;
        }

        public void event_onDropSingleEntry(ReorderableListEventStruct e)
        {
            _grabbedSingleEntry = false;
            if (e.FromIndex == e.ToIndex)
                return;

            ST_MACRO_DATA macroData = ProfileManager._activeProfile.GetMacroData(_activeMacro._macro_id);
            if (e.FromIndex < e.ToIndex)
            {
                macroData.data.Insert(e.ToIndex + 1, macroData.data[e.FromIndex]);
                macroData.data.RemoveAt(e.FromIndex);
            }
            else
            {
                macroData.data.Insert(e.ToIndex, macroData.data[e.FromIndex]);
                macroData.data.RemoveAt(e.FromIndex + 1);
            }
            Invoke("func_updateSingleEntryOrder", 0.1f);

            Manager.instance.func_saveProfileToJsonFile();
        }

        public void func_updateSingleEntryOrder()
        {
            //UI 에 있는 오브젝트들 순서를 기반으로 데이터 갱신
            for (int i = 0; i < _macro_single_entry_list.childCount; i++)
            {
                MacroSingleEntry macroEntry = _macro_single_entry_list.GetChild(i).GetComponent<MacroSingleEntry>();
                if (macroEntry != null)
                {
                    macroEntry.event_onChangeMacroSingleEntryOrder();
                }
            }
        }

        public void func_duplicateSingleEntry(int entryIndex)
        {
            GameObject.Instantiate(_macro_single_entry_list.GetChild(entryIndex).gameObject, _macro_single_entry_list);

            ST_MACRO_DATA macroData = ProfileManager._activeProfile.GetMacroData(_activeMacro._macro_id);
            ST_SINGLE_MACRO_DATA newStData = JsonUtility.FromJson<ST_SINGLE_MACRO_DATA>(JsonUtility.ToJson(macroData.data[entryIndex]));
            macroData.data.Add(newStData);

            Invoke("func_updateSingleEntryOrder", 0.1f);
            Manager.instance.func_saveProfileToJsonFile();
        }

        private void	func_deleteMacroSingleEntry(int idx)
        {
            ST_MACRO_DATA macroData = ProfileManager._activeProfile.GetMacroData(_activeMacro._macro_id);
            macroData.data.RemoveAt(idx);
            Invoke("func_updateSingleEntryOrder", 0.1f);

            Manager.instance.func_saveProfileToJsonFile();
        }

        private void	func_onChangeSingleEntry(int idx, string value)
        {
            MacroSingleEntry macroSingleEntry = _macro_single_entry_list.GetChild(idx).GetComponent<MacroSingleEntry>();
            ST_MACRO_DATA macroData = ProfileManager._activeProfile.GetMacroData(_activeMacro._macro_id);
            ST_SINGLE_MACRO_DATA singleMacroData = macroData.data[idx];
            switch (singleMacroData.type)
            {
                case MacroSingleEntry.TYPE_KEY_DOWN:
                case MacroSingleEntry.TYPE_KEY_UP:
                    {
                        KeyCode	code = KeyCode.None;
                        KeyCode.TryParse(value, out code);
                        singleMacroData.key_code = (int)code;
                        macroSingleEntry.func_setKeyboardKey(code);
                    }
                    break;
                case MacroSingleEntry.TYPE_SCROLL:
                    {
                        int.TryParse(value, out singleMacroData.scroll_angle);
                        macroSingleEntry.func_setMouseScroll(singleMacroData.scroll_angle);
                    }
                    break;
                case MacroSingleEntry.TYPE_DELAY:
                    {
                        int.TryParse(value, out singleMacroData.duration);
                        macroSingleEntry.func_setDelay(singleMacroData.duration);
                    }
                    break;
            }
            Manager.instance.func_saveProfileToJsonFile();
        }

        private bool func_canUseKey(KeyCode key)
        {
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse6)
            {
                if (!func_shouldRecordMouseButtons())
                {
                    return false;
                }

                if (Time.unscaledTime < _ignoreMouseButtonsUntilTime)
                {
                    return false;
                }
            }

            return true;
        }

        private bool func_shouldRecordMouseButtons()
        {
            if (_tog_record_mouse_buttons != null)
            {
                return _tog_record_mouse_buttons.isOn;
            }

            return _recordMouseButtons;
        }

        private bool func_isKeyModifier(KeyCode key)
        {
            string keyText = key.ToString();
            if (keyText == "LeftShift")
            {
                return true;
            }
            if (keyText == "LeftControl")
            {
                return true;
            }
            if (keyText == "LeftAlt")
            {
                return true;
            }
            if (keyText == "RightControl")
            {
                return true;
            }
            if (keyText == "RightShift")
            {
                return true;
            }
            if (keyText == "RightAlt")
            {
                return true;
            }
            return false;
        }

        private void	event_onKeyDown(KeyCode key)
        {
#if !UNITY_EDITOR
            UnityEngine.Debug.Log("event_onKeyDown " + key.ToString());
#endif

            if (!this._record || this._activeMacro == null)
                return;

            if (this._grabbedSingleEntry)
            {
                return;
            }

            if (!func_canUseKey(key))
                return;

            if (this._macro_single_entry_list.childCount + macroDataHelper.GetCount() >= 500)
                return;

            if (stopwatch.IsRunning)
            {
                stopwatch.Stop();
                int ms = (int)stopwatch.ElapsedMilliseconds;
                func_addDelay(ms);
            }
            stopwatch.Restart();

            if (!func_isKeyModifier(key))
            {
                _lastKeyCode = key;
            }
            func_addKeyboard(key, true);
            Manager.instance.func_saveProfileToJsonFile();
        }

        private void	event_onKeyUp(KeyCode key)
        {
#if !UNITY_EDITOR
            UnityEngine.Debug.Log("event_onKeyUp " + key.ToString());
#endif
            if (!this._record || this._activeMacro == null)
                return;

            if (this._grabbedSingleEntry)
            {
                return;
            }

            if (!func_canUseKey(key))
                return;

            if (this._macro_single_entry_list.childCount + macroDataHelper.GetCount() >= 500)
                return;

            if (stopwatch.IsRunning)
            {
                stopwatch.Stop();
                int ms = (int)stopwatch.ElapsedMilliseconds;
                func_addDelay(ms);
            }
            stopwatch.Restart();

            func_addKeyboard(key, false);
            Manager.instance.func_saveProfileToJsonFile();
        }

        private void	event_onMouseScroll(float scrollDelta)
        {
#if !UNITY_EDITOR
            UnityEngine.Debug.Log("event_onMouseScroll");
#endif
            if (this._grabbedSingleEntry || this._activeMacro == null || !this._record)
                return;
            if (!ProfileManager._activeProfile.ContainsMacro(_activeMacro._macro_id))
                return;

            MacroData lastData = macroDataHelper.GetCount() > 0 ? macroDataHelper.GetDataElementByIndex(macroDataHelper.GetCount() - 1) : null;
            if (lastData != null && lastData.Type == MacroSingleEntry.TYPE_SCROLL)
            {
                lastData.Scroll += (int)(scrollDelta * 36);
            }
            else
            {
                if (stopwatch.IsRunning)
                {
                    stopwatch.Stop();
                    int ms = (int)stopwatch.ElapsedMilliseconds;
                    func_addDelay(ms);
                }
                stopwatch.Restart();

                int scrollValue = (int)(scrollDelta * 36);
                func_addScroll(scrollValue);
            }

            Manager.instance.func_saveProfileToJsonFile();
        }

        public void func_deleteAllSingleEntries()
        {
            if (this._activeMacro == null)
                return;
            if (!ProfileManager._activeProfile.ContainsMacro(_activeMacro._macro_id))
                return;

            ST_MACRO_DATA macroData = ProfileManager._activeProfile.GetMacroData(_activeMacro._macro_id);
            macroData.data.Clear();

            for (int i = _macro_single_entry_list.childCount - 1; i >= 0; --i)
            {
                GameObject.Destroy(_macro_single_entry_list.GetChild(i).gameObject);
            }

            Manager.instance.func_saveProfileToJsonFile();
        }

        #region new entry part
        private const int MODE_KEY_PRESS = 0;
        private const int MODE_SCROLL = 1;
        private const int MODE_DELAY = 2;
        private const int MODE_KEY_DOWN = 3;
        private const int MODE_KEY_UP = 4;

        [Space(10)]
        public TMP_Dropdown _dropdown_new_entry_mode;
        public TMP_InputField _input_new_entry_key;
        public TMP_InputField _input_new_entry_scroll;
        public TMP_InputField _input_new_entry_delay;
        public Button _button_new_single_entry;

        public void func_changeNewSingleEntryMode(int value)
        {
            GameObject go_key = _input_new_entry_key.transform.parent.gameObject;

            switch (value)
            {
                case MODE_KEY_PRESS:
                case MODE_KEY_DOWN:
                case MODE_KEY_UP:
                    {
                        go_key.SetActive(true);
                    }
                    break;
                default:
                    {
                        go_key.SetActive(false);
                    }
                    break;
            }
            _input_new_entry_scroll.transform.parent.gameObject.SetActive(value == MODE_SCROLL);
            _input_new_entry_delay.transform.parent.gameObject.SetActive(value == MODE_DELAY);

            _input_new_entry_key.text = "";
            _input_new_entry_scroll.text = "";
            _input_new_entry_delay.text = "";
        }

        public void func_newSingleEntryManual()
        {
            if (_grabbedSingleEntry || this._activeMacro == null)
                return;
            if (this._record)
                return;

            if (!ProfileManager._activeProfile.ContainsMacro(_activeMacro._macro_id))
                return;

            macroDataHelper = new MacroDataHelper();

            if (_dropdown_new_entry_mode.value == MODE_KEY_PRESS)
            {
                if (_input_new_entry_key.text.ToUpper() == "NONE")
                    return;

                KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), _input_new_entry_key.text);
                func_addKeyboard(code, true);
                func_addDelay(50);
                func_addKeyboard(code, false);
                func_updateEntriesUIAfterRecordStop(false);
                return;
            }
            else
            {
                switch (_dropdown_new_entry_mode.value)
                {
                    case MODE_KEY_DOWN:
                    case MODE_KEY_UP:
                    {
                        KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), _input_new_entry_key.text);
                        func_addKeyboard(code, _dropdown_new_entry_mode.value == MODE_KEY_DOWN);
                    }
                    break;
                    case MODE_SCROLL:
                    {
                        int val = 0;
                        int.TryParse(_input_new_entry_scroll.text, out val);
                        func_addScroll(val);
                    }
                    break;
                    case MODE_DELAY:
                    {
                        int val = 0;
                        int.TryParse(_input_new_entry_delay.text, out val);
                        func_addDelay(val);
                    }
                    break;
                }
            }

            func_updateEntriesUIAfterRecordStop(false);
        }
        #endregion

        private void func_scrollToBottom()
        {
            _scrollview_macro.normalizedPosition = Vector2.zero;
        }

        private void func_addKeyboard(KeyCode k, bool isPress)
        {
            int type = isPress ? MacroSingleEntry.TYPE_KEY_DOWN : MacroSingleEntry.TYPE_KEY_UP;
            if (k == KeyCode.Backslash || k == KeyCode.BackQuote)
            {
                UnityEngine.Debug.Log(string.Format("MacroController: Recording key={0} ({1}), isPress={2}", (int)k, k, isPress));
            }
            macroDataHelper.AddToTail(type, k, 0, 0);
            int elementCount = _macro_single_entry_list.childCount + macroDataHelper.GetCount();
            if (elementCount >= 500)
            {
                _txt_macro_recording.text = "Macro Recording In Progress...\n Limit Reached - Macro Recording Stopped";
            }
            else
            {
                _txt_macro_recording.text = "Macro Recording In Progress...\n(" + elementCount + "/" + 500 + ")";
            }
        }

        private void	func_addDelay(int delay)
        {
            macroDataHelper.AddToTail(MacroSingleEntry.TYPE_DELAY, KeyCode.None, delay, 0);
            int elementCount = _macro_single_entry_list.childCount + macroDataHelper.GetCount();
            if (elementCount >= 500)
            {
                _txt_macro_recording.text = "Macro Recording In Progress...\n Limit Reached - Macro Recording Stopped";
            }
            else
            {
                _txt_macro_recording.text = "Macro Recording In Progress...\n(" + elementCount + "/" + 500 + ")";
            }
        }

        private void	func_addScroll(int amount)
        {
            macroDataHelper.AddToTail(MacroSingleEntry.TYPE_SCROLL, KeyCode.None, 0, amount);
            int elementCount = _macro_single_entry_list.childCount + macroDataHelper.GetCount();
            if (elementCount >= 500)
            {
                _txt_macro_recording.text = "Macro Recording In Progress...\n Limit Reached - Macro Recording Stopped";
            }
            else
            {
                _txt_macro_recording.text = "Macro Recording In Progress...\n(" + elementCount + "/" + 500 + ")";
            }
        }

        private void func_updateEntriesUIAfterRecordStop(bool trimMouseClick = true)
        {
            if (macroDataHelper == null)
                return;

            int totalCount = macroDataHelper.GetCount();
            int removeCount = trimMouseClick ? func_getStopRecordTrimCount(totalCount) : 0;
            int createCount = Mathf.Max(0, totalCount - removeCount);

            for (int i = 0; i < createCount; ++i)
            {
                MacroData macroData = macroDataHelper.GetDataElementByIndex(i);
                ST_MACRO_DATA stData = ProfileManager._activeProfile.GetMacroData(_activeMacro._macro_id);

                MacroSingleEntry macroSingleEntry = GameObject.Instantiate(_prefab_macro_single_entry, _macro_single_entry_list).GetComponent<MacroSingleEntry>();
                macroSingleEntry.func_setType(macroData.Type);
                if (macroData.Type == MacroSingleEntry.TYPE_KEY_DOWN
                    || macroData.Type == MacroSingleEntry.TYPE_KEY_UP)
                {
                    macroSingleEntry.func_setKeyboardKey(macroData.Key);
                    ST_SINGLE_MACRO_DATA newEntry = new ST_SINGLE_MACRO_DATA();
                    newEntry.type = macroData.Type;
                    newEntry.key_code = (int)macroData.Key;
                    stData.data.Add(newEntry);
                }
                else if (macroData.Type == MacroSingleEntry.TYPE_SCROLL)
                {
                    macroSingleEntry.func_setMouseScroll(macroData.Scroll);
                    ST_SINGLE_MACRO_DATA newEntry = new ST_SINGLE_MACRO_DATA();
                    newEntry.type = macroData.Type;
                    newEntry.scroll_angle = macroData.Scroll;
                    stData.data.Add(newEntry);
                }
                else if (macroData.Type == MacroSingleEntry.TYPE_DELAY)
                {
                    macroSingleEntry.func_setDelay(macroData.Delay);
                    ST_SINGLE_MACRO_DATA newEntry = new ST_SINGLE_MACRO_DATA();
                    newEntry.type = macroData.Type;
                    newEntry.duration = macroData.Delay;
                    stData.data.Add(newEntry);
                }
            }
            Manager.instance.func_saveProfileToJsonFile();
            Invoke("func_scrollToBottom", 0.02f);
        }

        private int func_getStopRecordTrimCount(int totalCount)
        {
            if (totalCount <= 0)
            {
                return 0;
            }

            if (!func_shouldRecordMouseButtons())
            {
                return 0;
            }

            int removeCount = 0;
            int lastIndex = totalCount - 1;
            MacroData lastData = macroDataHelper.GetDataElementByIndex(lastIndex);
            if (lastData == null)
            {
                return 0;
            }

            if (lastData.Key != KeyCode.Mouse0)
            {
                return 0;
            }

            if (lastData.Type == MacroSingleEntry.TYPE_KEY_UP)
            {
                int upRemove = 1;

                int checkIndex = lastIndex - 1;
                if (checkIndex >= 0)
                {
                    MacroData checkData = macroDataHelper.GetDataElementByIndex(checkIndex);
                    if (checkData != null && checkData.Type == MacroSingleEntry.TYPE_DELAY)
                    {
                        upRemove += 1;
                        checkIndex -= 1;
                    }
                }

                if (checkIndex < 0)
                {
                    return 0;
                }

                MacroData downData = macroDataHelper.GetDataElementByIndex(checkIndex);
                if (downData == null || downData.Type != MacroSingleEntry.TYPE_KEY_DOWN || downData.Key != KeyCode.Mouse0)
                {
                    return 0;
                }

                removeCount = upRemove + 1;
                checkIndex -= 1;

                if (checkIndex >= 0)
                {
                    MacroData delayData = macroDataHelper.GetDataElementByIndex(checkIndex);
                    if (delayData != null && delayData.Type == MacroSingleEntry.TYPE_DELAY)
                    {
                        removeCount += 1;
                    }
                }
            }
            else if (lastData.Type == MacroSingleEntry.TYPE_KEY_DOWN)
            {
                removeCount = 1;
                int checkIndex = lastIndex - 1;
                if (checkIndex >= 0)
                {
                    MacroData delayData = macroDataHelper.GetDataElementByIndex(checkIndex);
                    if (delayData != null && delayData.Type == MacroSingleEntry.TYPE_DELAY)
                    {
                        removeCount += 1;
                    }
                }
            }

            return removeCount;
        }

        #region General Panel

        private void func_changeMacro(MacroEntry newMacro)
        {
            _tab_record.gameObject.SetActive(true);
            _tab_record.isOn = true;

            _txt_active_macro_id.text = "Macro : " + newMacro._txt_macro_name.text;

            _tog_record_macro.isOn = false;
            this._record = false;

            for (int i = _macro_single_entry_list.childCount - 1; i >= 0; --i)
            {
                GameObject.DestroyImmediate(_macro_single_entry_list.GetChild(i).gameObject);
            }

            foreach (ST_MACRO_DATA stData in ProfileManager._activeProfile._macro_data)
            {
                if (stData.macro_id == newMacro._macro_id)
                {
                    foreach (ST_SINGLE_MACRO_DATA entryData in stData.data)
                    {
                        MacroSingleEntry newEntry = GameObject.Instantiate(_prefab_macro_single_entry, _macro_single_entry_list).GetComponent<MacroSingleEntry>();

                        newEntry.func_setType(entryData.type);
                        switch (entryData.type)
                        {
                            case MacroSingleEntry.TYPE_KEY_DOWN:
                            case MacroSingleEntry.TYPE_KEY_UP:
                                {
                                    newEntry.func_setKeyboardKey((KeyCode)entryData.key_code);
                                }
                                break;
                            case MacroSingleEntry.TYPE_SCROLL:
                                {
                                    newEntry.func_setMouseScroll(entryData.scroll_angle);
                                }
                                break;
                            case MacroSingleEntry.TYPE_DELAY:
                                {
                                    newEntry.func_setDelay(entryData.duration);
                                }
                                break;
                        }
                    }
                    break;
                }
            }
            _activeMacro = newMacro;
        }

        public void func_deleteMacro(int macro_id)
        {
            ProfileData profileData = ProfileManager._activeProfile;
            profileData.RemoveMacro(macro_id);
            func_updateEntryOrder();
            Manager.instance.func_saveProfileToJsonFile();
        }

        public void func_updateEntryOrder()
        {
            //UI 에 있는 오브젝트들 순서를 기반으로 데이터 갱신

            foreach (Transform tr in _macro_entry_list)
            {
                MacroSingleEntry macroEntry = tr.GetComponent<MacroSingleEntry>();
                if (macroEntry != null)
                {
                    macroEntry.event_onChangeMacroSingleEntryOrder();
                }
            }
        }

        public static Action<int> OnCreateMacro;
        public void func_duplicateMacro(int macro_id)
        {
            ProfileData profileData = ProfileManager._activeProfile;

            MacroEntry newEntry = GameObject.Instantiate(_prefab_macro_entry, _macro_entry_list).GetComponent<MacroEntry>();

            ST_MACRO_DATA stData = profileData.GetMacroData(macro_id);
            ST_MACRO_DATA newStData = JsonUtility.FromJson<ST_MACRO_DATA>(JsonUtility.ToJson(stData));
            newStData.macro_id = profileData.maxMacroId + 1;
            newStData.macro_name = stData.macro_name + "(Copy)";

            newEntry.func_setMacroId(newStData.macro_id, newStData.macro_name);

            profileData._macro_data.Add(newStData);

            Manager.instance.func_saveProfileToJsonFile();

            OnCreateMacro?.Invoke(newStData.macro_id);
        }

        public void func_createMacro()
        {
            ProfileData profileData = ProfileManager._activeProfile;
            ST_MACRO_DATA stData = new ST_MACRO_DATA();
            int macroId = profileData.maxMacroId + 1;
            stData.macro_id = macroId;

            stData.macro_name = string.Format("Macro {0}", macroId);
            profileData._macro_data.Add(stData);

            MacroEntry newEntry = GameObject.Instantiate(_prefab_macro_entry, _macro_entry_list).GetComponent<MacroEntry>();

            newEntry.func_setMacroId(macroId, string.Format("Macro {0}", macroId));

            Manager.instance.func_saveProfileToJsonFile();
            OnCreateMacro?.Invoke(macroId);
        }

        private void func_changeMacroName(int macroId, string macroName)
        {
            ProfileData profileData = ProfileManager._activeProfile;
            ST_MACRO_DATA stData = profileData.GetMacroData(macroId);
            stData.macro_name = macroName;
            Manager.instance.func_saveProfileToJsonFile();
        }
        #endregion

        private void OnEnable()
        {
            _tab_record.gameObject.SetActive(false);
            _panel_recording.SetActive(false);
            func_ensureRecordMouseButtonsToggle();

            stopwatch = new Stopwatch();

            List<ST_MACRO_DATA> macroDatas = ProfileManager._activeProfile._macro_data;
            if (macroDatas.Count < _macro_entry_list.childCount)
            {
                for (int i = _macro_entry_list.childCount - 1; i >= macroDatas.Count; --i)
                {
                    GameObject.DestroyImmediate(_macro_entry_list.GetChild(i).gameObject);
                }
            }
            else
            {
                for (int i = _macro_entry_list.childCount; i < macroDatas.Count; ++i)
                {
                    GameObject.Instantiate(_prefab_macro_entry, _macro_entry_list);
                }
            }

            for (int i = 0; i < macroDatas.Count; ++i)
            {
                _macro_entry_list.GetChild(i).GetComponent<MacroEntry>().func_setMacroId(macroDatas[i].macro_id, macroDatas[i].macro_name);
            }

            //키설정에서 매크로 값이 저장되어 있다면 그것을 선택
            ST_KEY_DATA stKeyData = ProfileManager._activeProfile.GetKeyData(MouseFunctions._selectedKey);

            if (stKeyData.action_data == "None")
            {

                for (int i = _macro_single_entry_list.childCount - 1; i >= 0; --i)
                {
                    GameObject.DestroyImmediate(_macro_single_entry_list.GetChild(i).gameObject);
                }
            }
            else
            {
                int macroId = JsonUtility.FromJson<ST_MACRO_OPTIONS>(stKeyData.action_data).macro_id;
                MacroEntry[] macroEntries = _macro_entry_list.GetComponentsInChildren<MacroEntry>();
                foreach (MacroEntry entry in macroEntries)
                {
                    if (entry._macro_id == macroId)
                    {
                        func_changeMacro(entry);
                        break;
                    }
                }
            }

            MacroSingleEntry.OnDelete += func_deleteMacroSingleEntry;
            MacroSingleEntry.OnDuplicate += func_duplicateSingleEntry;
            MacroSingleEntry.OnChanged += func_onChangeSingleEntry;

            MacroEntry.OnDelete += func_deleteMacro;
            MacroEntry.OnDuplicate += func_duplicateMacro;
            MacroEntry.OnView += func_changeMacro;
            MacroEntry.OnChangeMacroName += func_changeMacroName;

            InputController.OnKeyDown += event_onKeyDown;
            InputController.OnKeyUp += event_onKeyUp;
            InputController.OnMouseScroll += event_onMouseScroll;
        }

        private void OnDisable()
        {

            MacroSingleEntry.OnDelete -= func_deleteMacroSingleEntry;
            MacroSingleEntry.OnDuplicate -= func_duplicateSingleEntry;
            MacroSingleEntry.OnChanged -= func_onChangeSingleEntry;

            MacroEntry.OnDelete -= func_deleteMacro;
            MacroEntry.OnDuplicate -= func_duplicateMacro;
            MacroEntry.OnView -= func_changeMacro;
            MacroEntry.OnChangeMacroName -= func_changeMacroName;

            InputController.OnKeyDown -= event_onKeyDown;
            InputController.OnKeyUp -= event_onKeyUp;
            InputController.OnMouseScroll -= event_onMouseScroll;
        }

        void Update()
        {
            if (this._record && this._activeMacro != null)
            {
            }
        }
    }
}

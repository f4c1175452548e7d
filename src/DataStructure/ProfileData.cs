/*
 * The saved profile's shape, with macros made of an id, a name and ordered steps, plus per-key
 * action settings, all in public fields for JsonUtility. Lookups match macro ids by value, and
 * GetMacroData returns the first match.
 */
using System;
using System.Collections.Generic;

namespace EVVOTIA.DataStructure
{
    [Serializable]
    public class ST_SINGLE_MACRO_DATA
    {
        public int type;
        public int key_code;
        public int scroll_angle;
        public int duration;
    }

    [Serializable]
    public class ST_MACRO_DATA
    {
        public int macro_id;
        public string macro_name;
        public List<ST_SINGLE_MACRO_DATA> data = new List<ST_SINGLE_MACRO_DATA>();
    }

    [Serializable]
    public class ST_KEY_DATA
    {
        public int key;
        public string action_data = "None";
    }

    [Serializable]
    public class ST_MACRO_OPTIONS
    {
        public int macro_id;
    }

    [Serializable]
    public class ProfileData
    {
        public List<ST_MACRO_DATA> _macro_data = new List<ST_MACRO_DATA>();
        public List<ST_KEY_DATA> _key_data = new List<ST_KEY_DATA>();

        /// <summary>
        /// Starts from 0, so an empty profile gives 0 and negative ids never win; ids 1, 4 and 2
        /// give 4.
        /// </summary>
        public int maxMacroId
        {
            get
            {
                int maxId = 0;
                foreach (ST_MACRO_DATA stData in _macro_data)
                {
                    maxId = Math.Max(maxId, stData.macro_id);
                }
                return maxId;
            }
        }

        public ST_MACRO_DATA GetMacroData(int macroId)
        {
            return _macro_data.Find(stData => stData.macro_id == macroId);
        }

        public bool ContainsMacro(int macroId)
        {
            return GetMacroData(macroId) != null;
        }

        public void RemoveMacro(int macroId)
        {
            // Drops every macro with that id; an unknown id changes nothing.
            _macro_data.RemoveAll(stData => stData.macro_id == macroId);
        }

        public ST_KEY_DATA GetKeyData(int key)
        {
            // A key with no entry gets a new ST_KEY_DATA with action "None" that is not added to
            // _key_data, so edits to it are not kept unless stored.
            return _key_data.Find(stKeyData => stKeyData.key == key) ?? new ST_KEY_DATA { key = key };
        }
    }
}

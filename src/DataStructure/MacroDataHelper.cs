/*
 * Keeps step records, each with a type, key, delay and scroll amount, in the order they are
 * appended; they can only be added, counted and read back by index, and a bad index throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EVVOTIA.DataStructure
{
    public class MacroData
    {
        public int Type;
        public KeyCode Key;
        public int Delay;
        public int Scroll;
    }

    // the steps of a recording, until it stops
    public class MacroDataHelper
    {
        private List<MacroData> _data = new List<MacroData>();

        public void AddToTail(int type, KeyCode key, int delay, int scroll)
        {
            _data.Add(new MacroData { Type = type, Key = key, Delay = delay, Scroll = scroll });
        }

        public int GetCount()
        {
            return _data.Count;
        }

        public MacroData GetDataElementByIndex(int index)
        {
            return _data[index];
        }
    }
}

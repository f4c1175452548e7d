/*
 * Polls input once per frame while the component is live and passes it on through static actions:
 * each KeyCode value is tested for a press and a release, and a non-zero vertical scroll is passed
 * on with its sign. Because the actions are static, subscribers need no reference to the
 * component.
 */
using System;
using UnityEngine;

namespace EVVOTIA.Controllers
{
    public class InputController : MonoBehaviour
    {
        public static Action<KeyCode> OnKeyDown;
        public static Action<KeyCode> OnKeyUp;
        public static Action<float> OnMouseScroll;

        private static readonly KeyCode[] _key_codes = (KeyCode[])Enum.GetValues(typeof(KeyCode));

        void Update()
        {
            foreach (KeyCode key in _key_codes)
            {
                if (Input.GetKeyDown(key))
                {
                    OnKeyDown?.Invoke(key);
                }
                if (Input.GetKeyUp(key))
                {
                    OnKeyUp?.Invoke(key);
                }
            }

            if (Input.mouseScrollDelta.y != 0.0f)
            {
                OnMouseScroll?.Invoke(Input.mouseScrollDelta.y);
            }
        }
    }
}

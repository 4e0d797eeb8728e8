// Stands in for TextMeshPro (TMPro) in the Unity engine: texts and a dropdown that no renderer draws.
using System;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text { get; set; }
    }

    public class TMP_InputField : Component
    {
        public string text { get; set; }
    }

    public class TMP_Dropdown : Component
    {
        private int selected;

        public Action<int> onValueChanged;

        // Setting a different value tells onValueChanged
        public int value
        {
            get { return selected; }
            set
            {
                // Unlike TextMeshPro, the value is not clamped to options.
                if (value != selected)
                {
                    selected = value;
                    onValueChanged?.Invoke(value);
                }
            }
        }
    }
}

// Stand-in for Unity's UnityEngine.UI, not Unity: texts, images, and the buttons and input field that the scene wires.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour { }

    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();
            public void AddListener(Action call) => calls.Add(call);
            public void Invoke() => calls.ForEach(call => call());
        }
    }

    // What is typed shows in its Text.
    public class InputField : Behaviour
    {
        public Text textComponent;

        public string text
        {
            get => textComponent.text;
            set => textComponent.text = value;
        }
    }
}

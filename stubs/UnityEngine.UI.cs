// A stand-in for the Unity engine's UI (namespace UnityEngine.UI), not Unity's code: buttons that
// call their listeners, texts and images, which the host shows and clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (var call in listeners.ToArray()) call();
            }
        }

        public bool interactable = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

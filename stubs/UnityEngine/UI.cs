// Stand-in for UnityEngine.UI (Text, Image, InputField, Button) and UnityEngine.Events (UnityEvent),
// plus the namespaces the scripts import without using: UnityEngine.Networking, .SceneManagement.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase { }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.Networking
{
    /// <summary>Imported by GameServerAPI and PGManagerSnake; they use WWW instead.</summary>
    public static class UnityWebRequestStub { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Imported by the scripts; the game has one scene.</summary>
    public static class SceneManager { }
}

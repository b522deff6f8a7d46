// Stand-in for Unity's UI module (UnityEngine.UI), its events (UnityEngine.Events) and the
// UnityEngine.SocialPlatforms namespace that src/ names in a using directive. Only what src/ calls,
// plus UnityEvent.Invoke for the host's click.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Outline : Component
    {
        public Color effectColor;
    }

    public class Button : Component
    {
        public UnityEvent onClick = new UnityEvent();
        public bool interactable = true;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>Calls each listener; an exception is logged and the rest still run, as in Unity.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (System.Exception e)
                {
                    Engine.Fail(e);
                }
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
}

// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// texts, images with their fill kept in 0..1, buttons with scene-wired (persistent) and
// runtime listeners, sliders, scrollbars and pointer down/up triggers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        /// <summary>A call wired in the scene: a method by name on an object, with an optional argument.</summary>
        protected class PersistentCall { public Object target; public string method; public object argument; }
        protected List<PersistentCall> persistent = new List<PersistentCall>();

        public void AddPersistentListener(Object target, string method, object argument = null)
        {
            persistent.Add(new PersistentCall { target = target, method = method, argument = argument });
        }

        internal UnityEventBase CopyFor(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (PersistentCall c in persistent)
            {
                object target;
                copy.persistent.Add(new PersistentCall { target = map.TryGetValue(c.target, out target) ? (Object)target : c.target, method = c.method, argument = c.argument });
            }
            return copy;
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall c in persistent.ToArray())
            {
                if (c.target == null) continue;
                MethodInfo m = null;
                for (Type t = c.target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == c.method && x.GetParameters().Length == (c.argument == null ? 0 : 1));
                if (m == null) { Debug.LogError("Missing method " + c.method + " on " + c.target.name); continue; }
                try
                {
                    object[] args = c.argument == null ? new object[0]
                        : new[] { Convert.ChangeType(c.argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    m.Invoke(c.target, args);
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Pointer down and up on a UI object, as the aim area uses them.</summary>
    public class EventTrigger : MonoBehaviour
    {
        /// <summary>
        /// Unity's EventTrigger holds a triggers list of entries keyed by event type rather than
        /// these two UnityEvent fields.
        /// </summary>
        public Events.UnityEvent pointerDown = new Events.UnityEvent();
        public Events.UnityEvent pointerUp = new Events.UnityEvent();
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
        public string text = "";
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;
        public Sprite overrideSprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue, maxValue = 1f;
        float current;
        /// <summary>
        /// Setting value here only clamps it, whereas Unity's Slider also invokes onValueChanged
        /// when the value changes.
        /// </summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Scrollbar : Selectable
    {
        float current;
        public float size { get { return current; } set { current = Mathf.Clamp01(value); } }
    }
}

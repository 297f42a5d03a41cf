// Stands in for the Unity engine: UnityEvent and the UI components (Text, Image, Button, Toggle, Scrollbar, Slider).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Listeners set in the layout (Unity's persistent calls): they run first, survive
        // RemoveAllListeners and are copied by Instantiate.
        internal readonly List<(Object target, MethodInfo method, object arg, bool dynamic)> persistent =
            new List<(Object, MethodInfo, object, bool)>();
        internal virtual Type ArgType => null;

        internal UnityEventBase Clone(Dictionary<Object, Object> map)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var p in persistent)
                e.persistent.Add((map.TryGetValue(p.target, out var t) ? t : p.target, p.method,
                    p.arg is Object o && map.TryGetValue(o, out var a) ? a : p.arg, p.dynamic));
            return e;
        }

        protected void InvokePersistent(object value)
        {
            foreach (var p in persistent.ToArray())
            {
                if (!p.target) continue;
                try { p.method.Invoke(p.target, p.method.GetParameters().Length == 0 ? null : new[] { p.dynamic ? value : p.arg }); }
                catch (TargetInvocationException e) { Host.Unwrap(e); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in calls.ToArray()) c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        internal override Type ArgType => typeof(T0);
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var c in calls.ToArray()) c(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
        /// <summary>
        /// In this stub the method does nothing, whereas Unity's Image.SetNativeSize resizes the
        /// RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize() { }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    // Setting isOn fires onValueChanged when the value changes.
    public class Toggle : Selectable
    {
        [SerializeField] bool m_IsOn;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    // Setting value (clamped to 0..1) fires onValueChanged when the value changes.
    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get => m_Value;
            set { var v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }

    // value stays within minValue..maxValue.
    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
        public float value
        {
            get => m_Value;
            // In this stub, setting value only clamps and fires nothing. Unity's Slider also has
            // onValueChanged and invokes it when the value changes.
            set => m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue);
        }
    }
}

// Stand-in for the Unity engine: UI controls and events. Setting a control's value raises its onValueChanged, as in Unity.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }
    }

    public class UnityEvent<T>
    {
        readonly List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public void Invoke(T arg) { foreach (var l in listeners.ToArray()) l(arg); }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A control whose value raises onValueChanged when it changes.</summary>
    public abstract class ValueControl<T> : MonoBehaviour
    {
        [SerializeField] T current;
        public UnityEvent<T> onValueChanged = new UnityEvent<T>();
        protected T Value
        {
            get => current;
            set { if (EqualityComparer<T>.Default.Equals(current, value)) return; current = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : ValueControl<float>
    {
        public float minValue, maxValue = 1;
        public float value { get => Value; set => Value = Mathf.Clamp(value, minValue, maxValue); }
    }
    public class Toggle : ValueControl<bool> { public bool isOn { get => Value; set => Value = value; } }
    /// <summary>
    /// Any int is kept here, unlike Unity's Dropdown, which clamps the value to the range of its
    /// options.
    /// </summary>
    public class Dropdown : ValueControl<int> { public int value { get => Value; set => Value = value; } }
    public class InputField : ValueControl<string> { public string text { get => Value ?? ""; set => Value = value; } }
    public class Text : MonoBehaviour { public string text = ""; }
    public class Image : MonoBehaviour { public Color color = Color.white; }
    public class Button : MonoBehaviour { public UnityEvent onClick = new UnityEvent(); }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour { public string text = ""; }
    public class TMP_Dropdown : UnityEngine.UI.ValueControl<int> { public int value { get => Value; set => Value = value; } }
}

// Stand-in for UnityEngine.InputSystem's Pen and AxisControl: this machine has no pen, so Pen.current is null.
using System;

namespace UnityEngine.InputSystem
{
    public partial class AxisControl
    {
        readonly Func<float> m_Get;
        internal AxisControl(Func<float> get) { m_Get = get; }
        public float ReadValue() => m_Get();
    }

    /// <summary>A pen tablet; none is attached here.</summary>
    public partial class Pen
    {
        public static Pen current => null;
        public ButtonControl tip { get; } = new ButtonControl(() => false, () => false, () => false);
        public Vector2Control position { get; } = new Vector2Control(() => Vector2.zero);
        public AxisControl pressure { get; } = new AxisControl(() => 0f);
    }
}

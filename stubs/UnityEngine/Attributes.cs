// Part of the stand-in for the Unity engine: the inspector attributes the scripts carry (no effect here).
namespace UnityEngine
{
    public sealed class SerializeField : System.Attribute { }

    public sealed class HideInInspector : System.Attribute { }

    public sealed class ExecuteInEditMode : System.Attribute { }

    public sealed class TooltipAttribute : System.Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class RangeAttribute : System.Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}
